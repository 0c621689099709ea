/*
 * Enumerates five serializable states, from GameCenter and Nickname through Connection, Upload and
 * Message.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public enum StateToActivate
{
	GameCenter,
	Nickname,
	Connection,
	Upload,
	Message
};
