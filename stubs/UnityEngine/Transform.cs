// Stand-in for the Unity engine's Transform (not Unity's code): the hierarchy, with local and
// world position, scale and angles. Angles turn about z for positions, as the game is flat.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// 26: Setting the parent keeps the local position, scale and angles, so the world position
    /// moves with the new parent. Unity's parent setter keeps the world position and changes the
    /// local values instead.
    /// </summary>
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        internal List<Transform> Children
        {
            get { return children; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParentQuietly(value); }
        }

        internal void SetParentQuietly(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Vector3 eulerAngles
        {
            // Adds the parent's angles component by component. Unity composes the rotations and
            // keeps each returned angle within 0 to 360.
            get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }

        public void Rotate(Vector3 angles)
        {
            localEulerAngles += angles;
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        static Vector3 TurnZ(Vector3 v, float degrees)
        {
            double rad = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + TurnZ(Vector3.Scale(p, localScale), localEulerAngles.z);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 r = TurnZ(local - localPosition, -localEulerAngles.z);
            return new Vector3(Div(r.x, localScale.x), Div(r.y, localScale.y), Div(r.z, localScale.z));
        }

        static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }
    }
}
