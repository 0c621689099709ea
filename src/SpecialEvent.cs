/*
 * Enumerates serializable event kinds starting at None; several members combine subtext, arrow,
 * camera lerp and main-script activation into one value.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public enum SpecialEvent
{
	None,
	PlayAudio,
	ReportAch,
	SubText,
	Arrow,
	SubTextPlusArrow,
	SetActiveMainScriptObjectImmobile,
	SetActiveMainScriptObjectMobile,
	SetInactiveMainScript,
	SubTextPlusObjectMobile,
	LerpCameraPlusSetInactiveMainScript,
	LerpCameraPlusSetActiveMainScript,
	LerpCameraPlusSetActiveMainScriptPlusArrow,
	SetInactiveAfterXSeconds,
	LerpCamera
};
