/*
 * On Awake, uses reflection to find this class's own instance methods marked FactorySetter and
 * calls each one. The only such setter here installs a new VuforiaBehaviourComponentFactory as
 * BehaviourComponentFactory.Instance. A new factory setter only needs the attribute and a
 * parameterless void signature to be picked up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Vuforia
{
/// <summary>
/// A ComponentFactoryStarterBehaviour sets custom ComponentFactory instances.
/// </summary>
public class ComponentFactoryStarterBehaviour : MonoBehaviour
{
    #region UNITY_MONOBEHAVIOUR_METHODS
    void Awake()
    {
        // DeclaredOnly limits the scan to methods written in this class, leaving out inherited
        // ones, and the second query adds private methods like the setter below.
        var publicMethods = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        var nonPublicMethods = GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);

        var methodInfos = nonPublicMethods.ToList();
        methodInfos.AddRange(publicMethods);
        foreach (var method in methodInfos)
        {
            var attributes = method.GetCustomAttributes(true);
            foreach (var attribute in attributes)
            {
                if (attribute is FactorySetter)
                {
                    // The method is bound to this instance as an Action, so a setter that takes
                    // parameters or returns a value makes CreateDelegate throw.
                    var setter = Delegate.CreateDelegate(typeof(Action), this, method) as Action;
                    if (setter != null)
                    {
                        setter();
                    }
                }
            }
        }
    }
    #endregion // UNITY_MONOBEHAVIOUR_METHODS

    #region FACTORY_SETTER_METHODS
    [FactorySetter]
    private void SetBehaviourComponentFactory()
    {
        Debug.Log("Setting BehaviourComponentFactory");
        BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
    }
    #endregion // FACTORY_SETTER_METHODS
}
}
