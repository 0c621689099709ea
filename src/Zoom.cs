/*
 * A MonoBehaviour whose Start and Update hooks have empty bodies.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Zoom : MonoBehaviour
{
	public void Start ()
	{
	}
	public void Update ()
	{
	}
}
