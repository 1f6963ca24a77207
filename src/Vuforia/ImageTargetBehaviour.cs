/*
 * This is a concrete, empty subclass of ImageTargetAbstractBehaviour, so it can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{
public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{
}
}
