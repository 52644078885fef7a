/*
 * Declares a recycle completion callback carrying arbitrary data, and the set of sound effect
 * identifiers.
 */
using UnityEngine;

public delegate void RecycleOnComplete(object sendData);

public enum SOUND_EFFECT
{
	BTN_CLICK_DOWN			=		0,
	BTN_CLICK_LEFT			=		1,
	BTN_CLICK_RIGHT			=		2,

	CELL_DROPS				=		3,

	GAME_OVER				=		4,

	LINE_CLEAR				=		5,

	STAGE_CLEAR				=		6,

	BTN_CLICK				=		7,

}
