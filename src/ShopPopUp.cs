/*
 * Shop panel whose intro and outro just use the shared slide animation.
 */
using UnityEngine;

public class ShopPopUp : PopUpBase 
{
	public ShopPopUp()
	{
	}

    public override void MakeIntro()
    {
        base.MakeIntro();
    }

    public override void MakeOutro()
    {
        base.MakeOutro();
    }
}
