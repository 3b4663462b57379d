/*
 * An Indicator whose update only switches on the assigned object and ignores the element passed
 * in.
 */
using EduUtils.Interface.CapitolInterface;
using UnityEngine;

public class GermanIndicator : Indicator
{
	public GameObject indicator;

    public override void UpdateIndicator(Element interfaceElement)
    {
        indicator.SetActive(true);
	}
}
