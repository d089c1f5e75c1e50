/*
 * Lays skid marks and plays a skid sound for one wheel. Each physics step it takes the larger of
 * the wheel's sideways and forward slip. When that reaches skidAt and the wheel touches ground, it
 * adds a mark at the contact point through the SkidMarks object created in Awake, and keeps a skid
 * sound running. Mark intensity and volume grow with the slip above the threshold. Otherwise the
 * mark chain is broken and the sound is stopped.
 */
using UnityEngine;

public class SkiddingUniversalSkript : MonoBehaviour {

	public float markWidth = 0.5f;
	public float skidAt = 6;
	private float currentFrictionValue;

	private const float MAX_INTESITY = 25;

	public UniversalWheel wheel;
	private Vector3[] lastPos = new Vector3[2];
	private int skidding = 0;

	public Material skidMaterial;
	private bool isskidding = false;
	private bool isskiddingSound = false;
	private bool rearWheel = true;
	private float markOffsetY = 0.1f;
	private Vector3 lastPosition;

	private DarkTonic.MasterAudio.PlaySoundResult skidSoundResult;
	private SkidMarks skidMarks;
	private int lastSkid;

	private float intesityLerp = 0;
	private float intesity = 0;

	/// <summary>
	/// Creates a SkidMarks holder per wheel at the world origin, not parented to the vehicle.
	/// Material and width are copied only here, so later changes to markWidth do not reach it.
	/// </summary>
	void Awake(){
		lastPosition = transform.position;
		GameObject skidMarksGo = new GameObject("skidMark");
		skidMarksGo.transform.position = Vector3.zero;
		skidMarks = skidMarksGo.AddComponent<SkidMarks>();
		skidMarks.skidmarksMaterial = skidMaterial;
		skidMarks.MARK_WIDTH = markWidth;
	}

	void Start () {}
	
	void FixedUpdate () {
		// When the crew number is 5 the whole step is skipped, so marks, intensity and sound stay
		// as they were.
		if(GameManager.Instance().currentCrewNumber == 5)
			return;

		// The mark uses this smoothed value, which eases toward the previous step's target at rate
		// 5 per second, so intensity fades rather than jumps.
		intesityLerp = Mathf.Lerp(intesityLerp, intesity,Time.smoothDeltaTime * 5);

		currentFrictionValue = Mathf.Abs(wheel.SidewaySlip) > Mathf.Abs(wheel.ForwardSlip)? Mathf.Abs(wheel.SidewaySlip): Mathf.Abs(wheel.ForwardSlip);
		if ( currentFrictionValue >= Mathf.Abs(skidAt) && wheel.HasContact) {   
			Vector3 skidPoint =  wheel.hit.point ;

			// With skidAt 6 and slip 11, (11 - 6) / 25 gives 0.2, which is under the 0.25 cap.
			// Slip 20 gives 0.56, which is clamped to 0.25.
			intesity = currentFrictionValue - skidAt;
			intesity /= MAX_INTESITY;
			intesity = Mathf.Clamp(intesity, 0, 0.25f);

			// The returned index is fed into the next call so consecutive marks join up. After any
			// non-skidding step, -1 is passed instead.
			lastSkid = skidMarks.AddSkidMark(skidPoint, wheel.hit.normal, intesityLerp, lastSkid);

			isskidding = true;
		}else{
			lastSkid = -1;
			isskidding = false;
			intesity = 0;
		}

		if(isskidding){
			// A sound whose variation has stopped playing is restarted. With no sound yet, one is
			// started with a second argument of 0 and gets its volume from the next step.
			if(skidSoundResult != null){
				if(!skidSoundResult.ActingVariation.IsPlaying){
					skidSoundResult = DarkTonic.MasterAudio.MasterAudio.PlaySound("skid_sound");
				}

				if(skidSoundResult != null){
					// Uses the same excess-slip ratio as the marks but is capped at 0.35. Slip 20
					// with skidAt 6 gives 0.56, which becomes 0.35.
					float vol = (currentFrictionValue - skidAt) / MAX_INTESITY;
					vol = Mathf.Clamp(vol, 0, 0.35f);
					skidSoundResult.ActingVariation.VarAudio.volume = vol;
				}
			}else{
				skidSoundResult = DarkTonic.MasterAudio.MasterAudio.PlaySound("skid_sound",0);
			}
		}else{
			if(skidSoundResult != null){
				skidSoundResult.ActingVariation.Stop();
				skidSoundResult = null;
			}
		}


    }

	void SkidMesh(){
		RaycastHit hit = wheel.hit;

		GameObject skidMarksGo = new GameObject("Mark");
		MeshFilter skidMarksMeshFilter = skidMarksGo.AddComponent<MeshFilter>();
		MeshRenderer meshRenderer = skidMarksGo.AddComponent<MeshRenderer>();
		meshRenderer.receiveShadows = false;
		meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

		Mesh skidMarksMesh = new Mesh();
		Vector3[] vertices = new Vector3[4];

		if(skidding == 0){
			Vector3 newZ_1 = transform.right * markWidth/2 + new Vector3(0, markOffsetY, 0); 
			Vector3 newZ__1 = -transform.right * markWidth/2 + new Vector3(0, markOffsetY, 0); 
			
			vertices[0] = hit.point + newZ__1;
			vertices[1] = hit.point + newZ_1;
			vertices[2] = hit.point + newZ_1;
			vertices[3] = hit.point + newZ__1;
			
			lastPos[0] = vertices[2];
			lastPos[1] = vertices[3];
			
			skidding = 1;

		}else{
			Vector3 newZ_1 = transform.right * markWidth/2 + new Vector3(0, markOffsetY, 0); 
			Vector3 newZ__1 = -transform.right * markWidth/2 + new Vector3(0, markOffsetY, 0); 

			vertices[1] = lastPos[0];
			vertices[0] = lastPos[1];

			vertices[2] = hit.point + newZ_1;
			vertices[3] = hit.point + newZ__1;
			
			lastPos[0] = vertices[2];
			lastPos[1] = vertices[3];
		}

		int[] triangles = {0,2,1, 2,0,3};
		
		skidMarksMesh.vertices = vertices;
		skidMarksMesh.triangles = triangles;
		skidMarksMesh.RecalculateNormals();
		
		Vector2[] uv = new Vector2[4];
		uv[0] = new Vector2(1, 0);
		uv[1] = new Vector2(0, 0);
		uv[2] = new Vector2(0, 1);
		uv[3] = new Vector2(1, 1);
		
		skidMarksMesh.uv = uv;
		skidMarksMeshFilter.mesh = skidMarksMesh;
		
		skidMarksGo.GetComponent<Renderer>().material = skidMaterial;
		skidMarksGo.transform.parent = hit.collider.gameObject.transform;
		skidMarksGo.AddComponent<DestroyTimerScript>();
	}

	void SkidSound(bool s){
	}
}
