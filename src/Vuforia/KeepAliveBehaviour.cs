/*
 * This is an empty subclass, and RequireComponent makes Unity add a VuforiaBehaviour to the same
 * object.
 */
using UnityEngine;

namespace Vuforia
{
[RequireComponent(typeof(Vuforia.VuforiaBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
{
}
}
