using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Vision.Editor
{
    /// <summary>
    /// The editor's undo history. One operation, such as one drag, is recorded between BeginRecord
    /// and EndRecord: each transform or member named inside is read at its Begin call and again at
    /// its End call, and the record keeps both values.
    /// </summary>
    public class VisionHistory
    {
        /// <summary>
        /// One recorded value: its owner, the member (none for a transform's pose), and the value
        /// before and after the operation.
        /// </summary>
        public class Change
        {
            public object Target;
            public MemberInfo Member;
            public object Before;
            public object After;
        }

        /// <summary>
        /// A transform's place: parent, sibling index, local position, angles and scale.
        /// </summary>
        public struct Pose
        {
            public Transform Parent;
            public int SiblingIndex;
            public Vector3 Position;
            public Vector3 EulerAngles;
            public Vector3 Scale;
        }

        private List<Change> open;

        /// <summary>
        /// The finished records, oldest first, each with the changes of one operation.
        /// </summary>
        public List<List<Change>> Records { get; } = new List<List<Change>>();

        public void BeginRecord()
        {
            open = new List<Change>();
        }

        /// <summary>
        /// Closes the open record; one in which nothing changed is dropped.
        /// </summary>
        public void EndRecord()
        {
            if (open != null && open.Exists(c => !Equals(c.Before, c.After)))
            {
                Records.Add(open);
            }
            open = null;
        }

        /// <summary>
        /// Records the transform's pose; the parent and sibling index given stand for its own.
        /// </summary>
        public void BeginRecordTransform(Transform target, Transform parent = null, int siblingIndex = -1)
        {
            open.Add(new Change { Target = target, Before = ReadPose(target, parent, siblingIndex) });
        }

        public void EndRecordTransform(Transform target, Transform parent = null, int siblingIndex = -1)
        {
            Complete(target, null, ReadPose(target, parent, siblingIndex));
        }

        /// <summary>
        /// Records the creation of the objects as one operation: each has no pose before, and its
        /// pose after.
        /// </summary>
        public void RegisterCreatedObjects(Vision.Module.TimeLineObject[] objects)
        {
            BeginRecord();
            foreach (Vision.Module.TimeLineObject created in objects)
            {
                open.Add(new Change { Target = created.transform, After = ReadPose(created.transform, null, -1) });
            }
            EndRecord();
        }

        public void BeginRecordValue(object target, MemberInfo member)
        {
            open.Add(new Change { Target = target, Member = member, Before = ReadValue(target, member) });
        }

        public void EndRecordValue(object target, MemberInfo member)
        {
            Complete(target, member, ReadValue(target, member));
        }

        /// <summary>
        /// Gives the change begun for the target and member its after value. An end with no
        /// matching begin in the open record has nothing to complete.
        /// </summary>
        private void Complete(object target, MemberInfo member, object after)
        {
            Change change = open?.Find(c => ReferenceEquals(c.Target, target) && c.Member?.Name == member?.Name);
            if (change != null)
            {
                change.After = after;
            }
        }

        private static Pose ReadPose(Transform target, Transform parent, int siblingIndex)
        {
            return new Pose
            {
                Parent = parent ? parent : target.parent,
                SiblingIndex = siblingIndex < 0 ? target.GetSiblingIndex() : siblingIndex,
                Position = target.localPosition,
                EulerAngles = target.localEulerAngles,
                Scale = target.localScale,
            };
        }

        private static object ReadValue(object target, MemberInfo member)
        {
            return ((PropertyInfo)member).GetValue(target);
        }
    }
}
