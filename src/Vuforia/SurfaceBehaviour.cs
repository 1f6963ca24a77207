/*
 * This is a concrete, empty subclass of SurfaceAbstractBehaviour, so it can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{
public class SurfaceBehaviour : SurfaceAbstractBehaviour
{
}
}
