/*
 * This is a concrete, empty subclass of SmartTerrainTrackerAbstractBehaviour, so it can be
 * attached as a component.
 */
using UnityEngine;

namespace Vuforia
{
public class SmartTerrainTrackerBehaviour : SmartTerrainTrackerAbstractBehaviour
{
}
}
