/*
 * This is a concrete, empty subclass of ReconstructionFromTargetAbstractBehaviour, so it can be
 * attached as a component.
 */
using UnityEngine;

namespace Vuforia
{
public class ReconstructionFromTargetBehaviour : ReconstructionFromTargetAbstractBehaviour
{
}
}
