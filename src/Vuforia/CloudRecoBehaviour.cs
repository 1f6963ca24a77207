/*
 * This is a concrete, empty subclass of CloudRecoAbstractBehaviour, so it can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{
public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
{
}
}
