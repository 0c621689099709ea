/*
 * Unity component whose Start and Update hooks are empty virtual methods.
 */
using System;
using UnityEngine;

[Serializable]
public class Accelerator :  MonoBehaviour
{
    public Accelerator()
    {
    }
    
    public virtual void  Start ()
    {
    
    }
    
    public virtual void  Update ()
    {
    
    }
}
