/*
 * This is a concrete, empty subclass of CylinderTargetAbstractBehaviour, so it can be attached as
 * a component.
 */
using UnityEngine;

namespace Vuforia
{
public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{
}
}
