/*
 * A serializable text entry with optional subtext, arrow type, special event and transform. Its
 * protected screen count is set and read through the virtual SetNOS and GetNOS methods.
 */
using UnityEngine;

[System.Serializable]
public class TextField{
    public string text;                                       
    protected int numOfScr = 0;     
    public SpecialEvent special;
	public string SubText;
	public int typeOfArrow = 0;
	public Transform LerpObject;

    public virtual void SetNOS(int a)
    {
        numOfScr = a;
    }
    
    public virtual int GetNOS()
    {
        return numOfScr;        
    }
}
