/*
 * Moves a platform rigidbody along a PlatformPath. In LOOP it shuttles between the ends with
 * pauses; in ONEWAY it travels to the far end while activated and back while not. Button signals
 * set activated, can reset a linked camera trigger area and may move the camera. FixedUpdate
 * advances percent, the 0–1 fraction along the path, easing the speed near the ends and setting
 * engine pitch and volume from the body's speed. WaitLoop holds a LOOP platform at an end for
 * waitingTime, then reverses it.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public enum PlatformType
{
	LOOP,
	ONEWAY
}

public class PlatformBase : MonoBehaviour, IButton {

	public PlatformType platformType;
    public CameraFocusTriggerArea cameraFocusTriggerArea;
    [PreFabOverride]
    public ZOOMTYPE zoomtype = ZOOMTYPE.ALWAYS;
    [PreFabOverride]
    public bool activated = false;
	[PreFabOverride]
	public float waitingTime = 2.0f;
    [PreFabOverride]
	public float speedMultiplicator = 2.0f;
	[PreFabOverride]
	public bool swapEndpoint = false;

    [HideInInspector]
	private bool stopSoundPlayed = true;
	public PlatformPath path;
	public GameObject platform;
	/// <summary>
	/// Fraction along the path, from 0 to 1. The body is moved to this point each physics step.
	/// </summary>
	public float percent;
	private float length;
	/// <summary>
	/// Used only by LOOP: 1 moves forward, -1 moves back, and 0 holds the platform during a
	/// WaitLoop pause.
	/// </summary>
	private int direction = 1;
	private float breakFactor = 0;
	private float shouldBreakFactor=0;
	private Rigidbody rb; 
	private PlaySoundResult engineSound;
	private PlaySoundResult stopSound;

	public virtual void SetButtonReceiver (bool pState)
	{
        // A release resets the camera trigger area even when activated is already false.
        if (!pState && cameraFocusTriggerArea != null)
        {
            cameraFocusTriggerArea.Reset();
        }
        // The camera moves only on a state change, while activated is assigned in every case.
        if (activated != pState)
		{
            CameraFocusPoint cameraFocusPoint = this.gameObject.GetComponent<CameraFocusPoint>();

            switch (zoomtype)
            {
                case ZOOMTYPE.NONE:
                    break;
                case ZOOMTYPE.ON:
                    if (cameraFocusPoint != null)
                    {
                        if (pState == true)
                        {
                            StartCoroutine(PlatformUtils.SetCamera(cameraFocusPoint, cameraFocusTriggerArea));
                        }
                    }
                    break;
                case ZOOMTYPE.OFF:
                    if (cameraFocusPoint != null)
                    {
                        if (pState == false)
                        {
                            StartCoroutine(PlatformUtils.SetCamera(cameraFocusPoint, cameraFocusTriggerArea));
                        }
                    }
                    break;
                case ZOOMTYPE.ALWAYS:
                    if (cameraFocusPoint != null)
                    {
                        StartCoroutine(PlatformUtils.SetCamera(cameraFocusPoint, cameraFocusTriggerArea));
                    }
                    break;
                default:
                    break;
            }
        }
        activated = pState;
	} 

	/// <summary>
	/// Snaps the body to the end selected by swapEndpoint, without changing percent.
	/// </summary>
	public void SetEndPoint()
	{
		rb = platform.GetComponent<Rigidbody> ();
		if(swapEndpoint)
		{
			this.rb.gameObject.transform.position = path.GetPointOnPath(1.0f);
		}
		else
		{
			this.rb.gameObject.transform.position = path.GetPointOnPath(0.0f);
		}
	}

	public virtual void Start()
	{
	}
	
	public virtual void Awake () 
	{
		// Started at volume 0; FixedUpdate raises pitch and volume as the body gains speed.
		engineSound = MasterAudio.PlaySound("engine_fork", 0);
		// Starting at the far end, LOOP moves back toward 0 first, and an inactive ONEWAY platform
		// returns to 0.
		if (swapEndpoint)
		{
			percent = 1f;
			direction = -1;
		}
		length = path.GetPathLength();
		rb = platform.GetComponent<Rigidbody> ();
	}

	void OnDrawGizmosSelected(){}
	
	public virtual void FixedUpdate () 
	{
        if (!Application.isPlaying)
		{
			return;
		}
		switch (platformType)
		{
			case PlatformType.LOOP:
				if(activated)
				{	
					// The body is moved to the current percent before percent advances, so it
					// trails the computed value by one step.
					rb.MovePosition(path.GetPointOnPath(percent));
					// The step is path fraction per physics step: seconds over path length times speed
					// and direction. The factor peaks mid-path and falls to 0.5 at the ends, so
					// the platform eases in and out; at percent 0.25 the step is scaled by 1.0.
					float deltaPercent = Time.fixedDeltaTime / length * speedMultiplicator * direction;
						if(percent <= 0.5f)
						{
							deltaPercent*=(percent*2.0f+0.5f);
						}
						// Both branches give 1.5 at percent 0.5, so the speed factor has no jump
						// at the midpoint.
						if (percent > 0.5f)
						{
							deltaPercent *= ((1.0f-percent)*2.0f+0.5f);
						}

					  // Set volume/pitch according to velocity
					float speed = rb.velocity.magnitude/5;
					// Speed is divided by 5 and capped: 2.5 units/s gives 0.5 for both pitch and
					// volume, and 3.75 units/s or more gives 0.75.
					speed = Mathf.Clamp(speed, 0.0f, 0.75f);
					percent += deltaPercent;

					if(engineSound != null)
					{
						engineSound.ActingVariation.VarAudio.pitch= speed;
						engineSound.ActingVariation.VarAudio.volume = speed;
					}

					// An overshoot is clamped to exactly 1 or 0. WaitLoop sets direction to 0
					// right away, so deltaPercent becomes 0, percent stays clamped, and these
					// checks do not start it again during the pause.
					if (percent > 1f)
					{
						percent = 1f;
						StartCoroutine("WaitLoop");
					}
					if (percent < 0f)
					{
						percent = 0f;
						StartCoroutine("WaitLoop");
					}
				}
				else
				{
				}
				break;
			case PlatformType.ONEWAY:

			if (activated)
			{
				// Activated drives percent toward 1; deactivated returns it to 0.
				if (percent < 1f)
				{
					// Leaving an end plays the engine sound again, which arriving there stopped.
					if (stopSoundPlayed) engineSound = MasterAudio.PlaySound("engine_fork", 0);
					stopSoundPlayed = false;
					rb.MovePosition(path.GetPointOnPath(percent));
					
					// ONEWAY eases with 0.3 at the ends instead of 0.5 and ignores direction. The
					// factor is 0.3 at percent 0 and 1.3 at percent 0.5.
					float deltaPercent = Time.fixedDeltaTime / length * speedMultiplicator;
					if (percent <= 0.5f)
					{
						deltaPercent *= (percent * 2.0f + 0.3f);
					}
					if (percent > 0.5f)
					{
						deltaPercent *= ((1.0f - percent) * 2.0f + 0.3f);
					}
					
					// Set volume/pitch according to velocity
					float speed = rb.velocity.magnitude / 5;
					speed = Mathf.Clamp(speed, 0.0f, 0.75f);
					
					if(engineSound != null)
					{
						engineSound.ActingVariation.VarAudio.pitch= speed;
						engineSound.ActingVariation.VarAudio.volume = speed;
					}
					percent += deltaPercent;

                }
                else
				{
					// On arrival the stop sound plays once, while the engine variation is stopped
					// on every step spent at the end.
					if (stopSoundPlayed == false)
					{
						stopSoundPlayed = true;
						MasterAudio.PlaySound("elevator_stop2", 1);
					}
					if(engineSound != null)
					{
						engineSound.ActingVariation.Stop();
					}
					percent = 1.0f;
				}
			}
			else
			{
				// The return leg mirrors the forward leg with percent decreasing. It can dip below
				// 0 on one step before the branch below snaps it back to 0.
				if (percent > 0f)
				{
					if (stopSoundPlayed) engineSound = MasterAudio.PlaySound("engine_fork", 0);
					stopSoundPlayed = false;
					rb.MovePosition(path.GetPointOnPath(percent));
					
					float deltaPercent = Time.fixedDeltaTime / length * speedMultiplicator;
					if (percent <= 0.5f)
					{
						deltaPercent *= (percent * 2.0f + 0.3f);
					}
					if (percent > 0.5f)
					{
						deltaPercent *= ((1.0f - percent) * 2.0f + 0.3f);
					}
					
					// Set volume/pitch according to velocity
					float speed = rb.velocity.magnitude / 5;
					speed = Mathf.Clamp(speed, 0.0f, 0.75f);					
					if(engineSound != null)
					{
						engineSound.ActingVariation.VarAudio.pitch = speed;
						engineSound.ActingVariation.VarAudio.volume = speed;
					}
					percent -= deltaPercent;
				}
				else
				{
					percent = 0f;
					
					if (stopSoundPlayed == false)
					{
						stopSoundPlayed = true;
						MasterAudio.PlaySound("elevator_stop2", 1);
					}
					if(engineSound != null)
					{
						engineSound.ActingVariation.Stop();
					}
				}
			}
				break;

			default:
				break;
		}
	}

    /// <summary>
    /// Started by name from FixedUpdate each time a LOOP platform reaches an end.
    /// </summary>
    private IEnumerator WaitLoop()
    {
        direction = 0;
        // Play park sound
        MasterAudio.PlaySound("elevator_stop21", 0.5f);
        yield return new WaitForSeconds(waitingTime);
        // An exact comparison works because FixedUpdate clamps percent to exactly 1.0f before
        // starting the wait.
        if (this.percent == 1.0f)
        {
            direction = -1;
        }
        else
        {
            direction = 1;
        }
    }
}
