/*
 * Raises the Return event on a button click, or when Escape is released, which Update checks every
 * frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReturnButton : MonoBehaviour
{
    public event Action Return;
    protected virtual void OnReturn()
    {
        if (Return != null)
            Return();
    }
    public void OnClick()
    {
        OnReturn();
    }
    public void Clear()
    {
        Return = null;
    }
    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            OnClick();
        }
    }
}
