/// <summary>
/// Something a blast destroys.
/// </summary>
public interface IExplosionDamage
{
	void MakeDestruction();
}
