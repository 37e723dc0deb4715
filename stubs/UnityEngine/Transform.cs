// A plain stand-in for the Unity engine: Transform, a position, rotation and scale under a parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 local;
        Quaternion localRotation = Quaternion.identity;
        Vector3 scale = new Vector3(1, 1, 1);

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (value == parentTransform)
                    return;
                Vector3 worldPosition = position, worldScale = lossyScale;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Vector3 parentScale = value != null ? value.lossyScale : new Vector3(1, 1, 1);
                scale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 position
        {
            get => parentTransform != null ? parentTransform.TransformPoint(local) : local;
            set => local = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentTransform != null ? Quaternion.Multiply(parentTransform.rotation, localRotation) : localRotation;
            set => localRotation = parentTransform != null ? Quaternion.Multiply(Quaternion.Inverse(parentTransform.rotation), value) : value;
        }

        /// <summary>Each angle reads back in 0..360.</summary>
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

        public Vector3 up => Quaternion.Rotate(rotation, new Vector3(0, 1, 0));
        public Vector3 right => Quaternion.Rotate(rotation, new Vector3(1, 0, 0));

        /// <summary>
        /// Internal here, where Unity's lossyScale is a public read-only property.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 above = parentTransform != null ? parentTransform.lossyScale : new Vector3(1, 1, 1);
                return new Vector3(scale.x * above.x, scale.y * above.y, scale.z * above.z);
            }
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z, Space.Self);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self)
                localRotation = Quaternion.Multiply(localRotation, turn);
            else
                rotation = Quaternion.Multiply(turn, rotation);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + Quaternion.Rotate(turn, position - point);
            rotation = Quaternion.Multiply(turn, rotation);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * scale.x, point.y * scale.y, point.z * scale.z);
            Vector3 inParent = local + Quaternion.Rotate(localRotation, scaled);
            return parentTransform != null ? parentTransform.TransformPoint(inParent) : inParent;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform != null ? parentTransform.InverseTransformPoint(point) : point;
            Vector3 turned = Quaternion.Rotate(Quaternion.Inverse(localRotation), inParent - local);
            return new Vector3(turned.x / scale.x, turned.y / scale.y, turned.z / scale.z);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Rotate(Quaternion.Inverse(rotation), direction);
    }
}
