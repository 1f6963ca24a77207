/*
 * This is a concrete, empty subclass of ReconstructionAbstractBehaviour, so it can be attached as
 * a component.
 */
using UnityEngine;

namespace Vuforia
{
public class ReconstructionBehaviour : ReconstructionAbstractBehaviour
{
}
}
