/*
 * A VehicleBase vehicle that adds only a GUI button subscription, kept while the component is
 * enabled. Every lifecycle override calls the base version first, and the trigger and button
 * handlers take no action.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleNormalCar : VehicleBase, ITrigger
{
    [HideInInspector]
    public LoadTruck currentLoad;

    public override void OnEnable()
    {
        base.OnEnable();

        // Paired with the removal in OnDisable, so a disabled car leaves no handler on the static
        // event.
        GameGUIController.ButtonPressed += ButtonPressed;
    }
    public override void OnDisable()
    {
        base.OnDisable();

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
