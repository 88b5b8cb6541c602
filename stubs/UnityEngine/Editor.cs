// Stand-in for the engine's editor (UnityEditor): the animation curve look-ups.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEditor
{
    /// <summary>
    /// A class in this stub, unlike the editor's struct, so assigning a binding shares one object.
    /// </summary>
    public class EditorCurveBinding
    {
        public string path;
        public Type type;
        public string propertyName;
    }

    public static class AnimationUtility
    {
        public static EditorCurveBinding[] GetCurveBindings(AnimationClip clip) =>
            clip.curves.Select(c => new EditorCurveBinding { path = c.path, type = c.type, propertyName = c.property }).ToArray();
        public static AnimationCurve GetEditorCurve(AnimationClip clip, EditorCurveBinding binding) =>
            clip.curves.Where(c => c.path == binding.path && c.type == binding.type && c.property == binding.propertyName).Select(c => c.curve).FirstOrDefault();
    }
}
