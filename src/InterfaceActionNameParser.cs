/*
 * Turns a playlist InterfaceAction into a VirtualElement, typed as a lesson or a game and numbered
 * from its target name. NONE actions give null.
 */
using EduUtils.Interface.CapitolInterface;

using EduUtils.Interface.InterfacePlayList;

using UnityEngine;

using EduUtils.Interface.RomanianInterface;

public class InterfaceActionNameParser : IInterfaceActionNameParser
{
    public IElement parse(InterfaceAction action)
    {
        if(action.type == ActionType.NONE)
        {
            return null;
        }
        // Takes the text after the last "part" in target, so "x_part3" gives 3. int.Parse throws
        // if that text is not a plain integer.
        int number = int.Parse(action.target.Split(new string[] { "part" }, System.StringSplitOptions.None)[^1]);
        CapElementType cap_type;
        // Only MOVIE actions whose subtype is PART become lessons. Every other action becomes a
        // game.
        if (action.type == ActionType.MOVIE)
        {
            if(action.subType == ActionSubType.PART)
            {
				cap_type = CapElementType.LESSON;
            }
            else
            {
				cap_type = CapElementType.GAME;
            }
        }
        else
        {
            cap_type = CapElementType.GAME;
        }
        return new VirtualElement(cap_type, number);
    }
}
