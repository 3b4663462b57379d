/*
 * Mouse event component whose handlers receive a PuzzleFrame, as frameClick expects.
 */
using EduUtils.Events;
using UnityEngine;

public class PuzzleFrameMouseEvent : GenericMouseEvent<PuzzleFrame>
{

}
