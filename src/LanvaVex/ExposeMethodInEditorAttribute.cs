/*
 * A data-free marker attribute limited to methods. The UI screens tag TestFlow with it.
 */
using System;
using UnityEngine;

namespace LanvaVex
{
    [AttributeUsage(AttributeTargets.Method)] //atributo custom
    public class ExposeMethodInEditorAttribute : Attribute
    {
        public ExposeMethodInEditorAttribute() { }
    }
}
