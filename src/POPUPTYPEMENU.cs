/*
 * Names each menu pop-up; NONE is the home state, with none shown.
 */
using UnityEngine;

public enum POPUPTYPEMENU
{
    NONE,
    WORLD1,
    WORLD2,
    WORLD3,
	WORLDFUN,
    CREW,
    SHOP,
    ABOUT,
    SETTINGS,
    EVERYPLAY,
    EVERYPLAYSHOW,
    QUIT,
    LEVEL,
	AD
}
