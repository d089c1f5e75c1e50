/*
 * A pop-up with no behaviour of its own: each of its four overrides only forwards to the matching
 * PopUpBase method.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitPopUp : PopUpBase
{
    public override void MakeIntro()
    {
        base.MakeIntro();
    }

    public override void MakeOutro()
    {
        base.MakeOutro();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }
}
