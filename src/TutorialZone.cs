/*
 * Game script component whose only added data is an assignable texture.
 */
using UnityEngine;

public class TutorialZone : GameScript 
{
    public Texture2D tutorialImage;
}
