/*
 * Bundles a callback that takes an int and a string with an int and a string value set at
 * construction.
 */
using System;
public class CloseCbData
{
    public System.Action<int, string> CloseCb;
    public int Ret;
    public string Data = string.Empty;

    public CloseCbData(System.Action<int, string> closeCb, int ret, string data)
    {
        this.CloseCb = closeCb;
        this.Ret = ret;
        this.Data = data;
    }
}
