// Stand-in for the SkidMarks mark layer: records the marks wheels lay; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SkidMarks : MonoBehaviour
{
	public struct Mark
	{
		public Vector3 position;
		public Vector3 normal;
		public float intensity;
		/// <summary>The mark this one continues, -1 when it starts a strip.</summary>
		public int lastIndex;
	}

	public float MARK_WIDTH = 0.275f;
	public Material skidmarksMaterial;
	public readonly List<Mark> marks = new List<Mark>();

	/// <summary>Records a mark and returns its index, to be passed back to join the next mark to it.</summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		marks.Add(new Mark { position = pos, normal = normal, intensity = intensity, lastIndex = lastIndex });
		return marks.Count - 1;
	}
}
