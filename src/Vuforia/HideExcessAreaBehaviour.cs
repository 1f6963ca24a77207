/*
 * This is a concrete, empty subclass of HideExcessAreaAbstractBehaviour, so it can be attached as
 * a component.
 */
using UnityEngine;

namespace Vuforia
{
public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
{
}
}
