using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace LanvaVex
{
    [CustomEditor(typeof(MonoBehaviour), true)] //para cualquier MonoBehaviour
    public class ExposeMethodInEditorEditor : Editor
    {
        public override void OnInspectorGUI()
        {
            DrawDefaultInspector();

            //un boton por cada metodo con [ExposeMethodInEditor]
            foreach (MethodInfo metodo in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (metodo.GetCustomAttribute<ExposeMethodInEditorAttribute>() != null && GUILayout.Button(metodo.Name))
                {
                    metodo.Invoke(target, null);
                }
            }
        }
    }
}
