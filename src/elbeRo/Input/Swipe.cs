/*
 * Holds one finger's or mouse button's drag as a pooled record. FirstUpdate seeds the start, last
 * and current positions with one point and stamps the time. After that, Update shifts Position
 * into LastPosition, and the caller then writes the new Position. Duration, distances and Velocity
 * are worked out from these fields on every read.
 */
using UnityEngine;
using elbeRo.Pooling;

namespace elbeRo.Input {
    public class Swipe: IPoolObject {
        public bool IsNew { get; set; }
        public float StartTime { get; set; }
        public float CurrentTime { get; set; }
        public float Duration { get { return CurrentTime - StartTime; } }
        public float distanceFromStart { get { return Vector2.Distance(StartPosition, Position); } }
        public float SquaredDistanceFromStart { get { return Vector2.SqrMagnitude(Position - StartPosition); } }
        public Vector2 LastPosition { get; private set; }
        public Vector2 Position { get; set; }
        public Vector2 StartPosition { get; private set; }
        public int FingerId  { get; set; }
        /// <summary>
        /// Displacement between the last two updates, in screen units per frame rather than per
        /// second; for example, last (10,10) and position (13,14) give (3,4).
        /// </summary>
        public Vector2 Velocity { get { return Position - LastPosition; } }
        public bool IsValid { get { return !IsNew && FingerId != -1; } }
        public void OnReturnedToPool() {
            FingerId = 0;
            IsNew = false;            
            LastPosition = StartPosition = Position = Vector2.zero;
            StartTime = CurrentTime = 0;
        }
        public void FirstUpdate(Vector3 position) {
            StartTime = CurrentTime = Time.time;            
            Position = (Vector2) position;
            StartPosition = (Vector2)position;
            LastPosition = (Vector2)position;
        }
        public void Update() {
            LastPosition = Position;            
            CurrentTime = Time.time;
        }
    }
}
