/*
 * This is a concrete, empty subclass of TextRecoAbstractBehaviour, so it can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{
public class TextRecoBehaviour : TextRecoAbstractBehaviour
{
}
}
