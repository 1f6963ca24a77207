/*
 * This is a concrete, empty subclass of ObjectTargetAbstractBehaviour, so it can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{
public class ObjectTargetBehaviour : ObjectTargetAbstractBehaviour
{
}
}
