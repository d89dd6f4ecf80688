/*
 * Declares an empty class with no members.
 */
using HinxCor.Unity;
using UnityEngine;


public class VisionMediatorCenter
{

}
