/*
 * This is a concrete, empty subclass of PropAbstractBehaviour, so it can be attached as a
 * component.
 */
using UnityEngine;

namespace Vuforia
{
public class PropBehaviour : PropAbstractBehaviour
{
}
}
