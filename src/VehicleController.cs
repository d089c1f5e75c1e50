/*
 * Keeps scene-wide lists of vehicles, track carts and tracks, plus the dummy vehicle used as a
 * camera target. Awake collects the vehicles; Start snaps each cart onto its track, first
 * assigning the nearest track when a cart has none. It also records whether the selected vehicle
 * is a crane type and passes load releases and activation to every vehicle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ZenFulcrum.Track;
using DarkTonic.MasterAudio;
using PathologicalGames;

public class VehicleController : Singleton<VehicleController>
{
	
	public List<VehicleBase> allVehicles;
	public List<TrackCart> allCarts;
	public List<Track> allTracks;
	public VehicleBase vehicleDummy;
	public bool craneSelected;
	
	public override void Awake()
    {
		base.Awake();
        allVehicles = new List<VehicleBase>();
		// FindObjectsOfType returns only active objects, so vehicles enabled later are not in this
		// list.
		allVehicles = (FindObjectsOfType(typeof(VehicleBase)) as VehicleBase[]).ToList();
    }
	
	public bool ContainsCranes()
	{
		for (int i = 0; i < allVehicles.Count; i++)
		{
			if(IsCrane(allVehicles[i]))return true;
		}
		return false;
	}
	public bool IsCrane(VehicleBase pVehicle)
	{
		// Compares exact runtime types, so a subclass of these types does not count as a crane.
		if(pVehicle.GetType() == typeof(VehicleHelicopter)
		|| pVehicle.GetType() == typeof(VehicleCrane)
		|| pVehicle.GetType() == typeof(VehicleCraneDocks)
		|| pVehicle.GetType() == typeof(VehicleCraneTruck))
		return true;
		else
		return false;
	}
	
	public void CheckCrane(VehicleBase pVehicle)
	{
		if(IsCrane(pVehicle))
		{
			craneSelected = true;
		}
		else
		{
			craneSelected = false;
		}
	}
	
	public void Start()
	{
		allCarts = (FindObjectsOfType(typeof(TrackCart)) as TrackCart[]).ToList();
		allTracks = (FindObjectsOfType(typeof(Track)) as Track[]).ToList();
		foreach (var cart in allCarts) {
            if (!cart.CurrentTrack) {
                //let's find the track we're probably on
                FindNearestTrack(cart);
            }
			
			if (!cart.CurrentTrack) continue; //we're not on a track.  Let us float free.

            var curve = cart.CurrentTrack.Curve;

            // Projects the cart's position onto the curve in the track's local space, clamps the
            // fraction to [0, 1], and places the cart at that curve pose, turned around for
            // reversed carts.
            float f = curve.GetFraction(
                          cart.CurrentTrack.transform.InverseTransformPoint(cart.transform.position)
                      );
            f = Mathf.Max(0, Mathf.Min(f, 1));
            var pos = cart.CurrentTrack.TrackAbsoluteStart * curve.GetPointAt(f);
			if (cart.cartReversed) {
				pos.AboutFace();
			}
			cart.transform.position = pos.position;
			cart.transform.rotation = pos.rotation;
        }
	}
	/// <summary>
	/// Picks the track whose nearest point is closest to the cart; with no tracks the cart keeps a
	/// null track and Start leaves it where it is.
	/// </summary>
	void FindNearestTrack(TrackCart cart) {
        
        Track foundTrack = null;
        float foundDist = Mathf.Infinity;
        
        foreach (var track in allTracks) {
            Vector3 nearestPoint = track.NearestPointAbsolute(cart.transform.position).position;
            var dist = Vector3.Distance(cart.transform.position, nearestPoint);
            if (dist < foundDist) {
                foundTrack = track;
                foundDist = dist;
            }
        }
        
        cart.CurrentTrack = foundTrack; //guess we have a new favorite track!
    }
	
	/// <summary>
	/// Places the dummy at the focused vehicle's focus point and copies its zoom; with no focused
	/// vehicle, the dummy goes to the camera's own focus point.
	/// </summary>
	public void SetDummy()
	{
		if(Singleton<CameraController>.Instance.currentFocusVehicle != null)
		{
			CameraFocusPoint cfp = Singleton<CameraController>.Instance.currentFocusVehicle.gameObject.GetComponent<CameraFocusPoint>();
			vehicleDummy.transform.position = cfp.cameraFocusPoint.position;
			vehicleDummy.cameraProperties.cameraZoom = cfp.cameraZoom;
		}
		else
		{
			vehicleDummy.transform.position = Singleton<CameraController>.Instance.cameraFocusPoint.cameraFocusPoint.transform.position;
		}
	}
	
	public void SetActiveAll(bool pActive)
	{
		foreach(VehicleBase vehicle in allVehicles)
		{
			vehicle.isActivated = pActive;
		}
	}
	
	public void ReleaseLoad(LoadBase pLoad)
	{
		foreach(VehicleBase vehicle in allVehicles)
		{
			vehicle.ReleaseLoad(pLoad);
		}
		
	}
	/// <summary>
	/// Each load is offered to every vehicle; only vehicles that override ReleaseLoad react.
	/// </summary>
	public void ReleaseLoads(List<LoadBase> pLoad)
	{
		foreach(LoadBase load in pLoad)
		{
			foreach(VehicleBase vehicle in allVehicles)
			{
				vehicle.ReleaseLoad(load);
			}
		}
		
	}
}
