/*
 * This is a concrete, empty subclass of MultiTargetAbstractBehaviour, so it can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{
public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
{
}
}
