// Stand-in for the Unity editor's inspector (UnityEditor): not Unity. CreateEditor finds the [CustomEditor] for
// an object as the inspector does; the host draws it with OnInspectorGUI, GUILayout.click naming the button it
// clicks. Only the members that this project calls.
using System;
using System.Linq;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomEditor : Attribute
    {
        internal readonly Type inspectedType;
        internal readonly bool editorForChildClasses;

        public CustomEditor(Type inspectedType, bool editorForChildClasses)
        {
            this.inspectedType = inspectedType;
            this.editorForChildClasses = editorForChildClasses;
        }
    }

    public class Editor
    {
        public UnityEngine.Object target;

        public virtual void OnInspectorGUI() { }

        public bool DrawDefaultInspector() => false; // no fields are drawn here, so none is changed

        public static Editor CreateEditor(UnityEngine.Object targetObject)
        {
            Type type = targetObject.GetType();
            Type editorType = type.Assembly.GetTypes().FirstOrDefault(editor => editor.GetCustomAttributes(typeof(CustomEditor), false).Cast<CustomEditor>()
                .Any(custom => custom.inspectedType == type || custom.editorForChildClasses && custom.inspectedType.IsAssignableFrom(type)));
            var created = (Editor)Activator.CreateInstance(editorType ?? typeof(Editor));
            created.target = targetObject;
            return created;
        }
    }
}
