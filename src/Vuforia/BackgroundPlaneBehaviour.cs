/*
 * This is a concrete, empty subclass of BackgroundPlaneAbstractBehaviour, so it can be attached as
 * a component.
 */
using UnityEngine;

namespace Vuforia
{
public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
{
}
}
