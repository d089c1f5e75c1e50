/*
 * A VehicleBase vehicle that adds only a GUI button subscription, held while enabled. Each
 * lifecycle override calls the base version first, and the trigger and button handlers take no
 * action.
 */
using UnityEngine;

public class VehiclePickup : VehicleBase, ITrigger
{
    [HideInInspector]
    public LoadTruck currentLoad;

    public override void OnEnable()
    {
        base.OnEnable();

        GameGUIController.ButtonPressed += ButtonPressed;
    }
    public override void OnDisable()
    {
        base.OnDisable();

        // Removes the handler added in OnEnable, so the static event keeps no reference to a
        // disabled pickup.
        GameGUIController.ButtonPressed -= ButtonPressed;
    }

    public void OnTriggerEnterVehicle(Collider other)
    {
    }
    public void OnTriggerStayVehicle(Collider other)
    {
    }
    public void OnTriggerExitVehicle(Collider other)
    {
    }

    private void ButtonPressed(string pName)
    {
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();

        if (isActivated)
        {
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (!isActivated)
            return;

    }
}
