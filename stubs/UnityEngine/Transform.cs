// Stand-in for Unity's engine: Transform, the scene graph (parent, children in order of addition, local and world TRS).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 position_ = Vector3.zero;
        Quaternion rotation_ = Quaternion.identity;
        Vector3 scale_ = Vector3.one;

        #region Local and world values

        public Vector3 localPosition
        {
            get { return position_; }
            set { position_ = value; }
        }

        public Quaternion localRotation
        {
            get { return rotation_; }
            set { rotation_ = value; }
        }

        public Vector3 localScale
        {
            get { return scale_; }
            set { scale_ = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return rotation_.eulerAngles; }
            set { rotation_ = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? position_ : parentTransform.TransformPoint(position_); }
            set { position_ = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? rotation_ : parentTransform.rotation * rotation_; }
            set { rotation_ = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // As in Unity, an approximation when rotated children are scaled unevenly.
        public Vector3 lossyScale
        {
            // Here the parent's scale is multiplied in axis by axis, whatever the rotations. For
            // example, a child turned 90° about z under a parent scaled (2,1,1) gets (2,1,1) here,
            // where Unity's world matrix gives about (1,2,1).
            get { return parentTransform == null ? scale_ : Vector3.Scale(parentTransform.lossyScale, scale_); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = position_ + rotation_ * Vector3.Scale(scale_, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 unscaled = Quaternion.Inverse(rotation_) * (inParent - position_);
            return new Vector3(Divide(unscaled.x, scale_.x), Divide(unscaled.y, scale_.y), Divide(unscaled.z, scale_.z));
        }

        static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        #endregion

        #region Movement

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(direction, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        #endregion

        #region Hierarchy

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, null) || newParent.destroyed)
                newParent = null;
            if (newParent == parentTransform)
                return;
            for (Transform t = newParent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Can't parent " + name + " under its own child " + newParent.name);
                    return;
                }
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = go.activeInHierarchy;

            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if (newParent != null)
                {
                    Vector3 parentScale = newParent.lossyScale;
                    worldScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                }
                scale_ = worldScale;
            }

            Host.Reparented(go, wasActive);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                    t = t.parentTransform;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
                throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        // A direct child by name, or a path "a/b/c" below this transform; inactive children too.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.go.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == parent)
                    return true;
            }
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            // The children are copied first, so reparenting or destroying children inside a
            // foreach does not change what is visited. Unity's enumerator walks the live child
            // list by index instead.
            return children.ToArray().GetEnumerator();
        }

        #endregion
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
