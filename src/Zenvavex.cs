/// <summary>
/// Imported by several scripts; nothing in it is used.
/// </summary>
namespace Zenvavex
{
}
