/*
 * This is a concrete, empty subclass of MarkerAbstractBehaviour, and any code that refers to it is
 * flagged as obsolete.
 */
using System;

namespace Vuforia
{
[Obsolete("This class is deprecated. The same functionality is provided by using a rectangular VuMark.")]
public class MarkerBehaviour : MarkerAbstractBehaviour
{
}
}
