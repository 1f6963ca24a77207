/*
 * This is a concrete, empty subclass of UserDefinedTargetBuildingAbstractBehaviour, so it can be
 * attached as a component.
 */
using UnityEngine;

namespace Vuforia
{
public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{
}
}
