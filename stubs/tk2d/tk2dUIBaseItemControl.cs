// Stand-in for tk2dUIBaseItemControl (2D Toolkit): the base of the UI controls (toggle button,
// scrollbar), and the message delivery that tk2d's UI uses: a method named on an inspector-set target
// object, called with the control as its argument.
using System.Reflection;
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
    /// <summary>
    /// The object that gets the control's messages.
    /// </summary>
    public GameObject sendMessageTarget = null;

    /// <summary>
    /// Calls methodName on each component of target that declares it (public or not, on the
    /// component's type or a base), with parameter when the method takes one argument, with none when
    /// it takes none, as GameObject.SendMessage does. A null target, an empty name or an inactive
    /// target sends nothing; a target without such a method logs an error, as tk2d asks for a receiver;
    /// an exception in a receiver is logged and the others still get the message.
    /// </summary>
    internal static void DoSendMessage(GameObject target, string methodName, object parameter)
    {
        if (target == null || string.IsNullOrEmpty(methodName) || !target.activeInHierarchy)
        {
            return;
        }
        bool received = false;
        foreach (Component component in target.GetComponents<Component>())
        {
            if (component == null)
            {
                continue;
            }
            MethodInfo method = FindMethod(component.GetType(), methodName, parameter);
            if (method == null)
            {
                continue;
            }
            received = true;
            object[] arguments = method.GetParameters().Length == 1 ? new object[] { parameter } : new object[0];
            try
            {
                method.Invoke(component, arguments);
            }
            catch (TargetInvocationException e)
            {
                // As with Unity's SendMessage, a receiver's exception is logged and the sender goes on.
                Debug.LogException(e.InnerException);
            }
        }
        if (!received)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver on " + target.name + "!");
        }
    }

    private static MethodInfo FindMethod(System.Type type, string methodName, object parameter)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (System.Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            MethodInfo withoutArgument = null;
            foreach (MethodInfo method in t.GetMethods(flags))
            {
                if (method.Name != methodName)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 1 && (parameter == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(parameter)))
                {
                    return method;
                }
                if (parameters.Length == 0)
                {
                    withoutArgument = method;
                }
            }
            if (withoutArgument != null)
            {
                return withoutArgument;
            }
        }
        return null;
    }
}
