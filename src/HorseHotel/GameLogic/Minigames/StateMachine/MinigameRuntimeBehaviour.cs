/*
 * Hosts a MinigameRuntime on a Unity component: Initialize builds and starts it, Update forwards
 * every frame tick to it, and OnDestroy disposes it unless the application is shutting down or
 * nothing was initialized.
 */
#region

using elbeRo.General;
using UnityEngine;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine {
    [AddComponentMenu( "" )]
    public sealed class MinigameRuntimeBehaviour : CachedMonoBehaviour {
        private MinigameRuntime runtime;


        public MinigameRuntime Initialize( MinigameSettings minigame, IMinigameTarget target ) {
            runtime = new MinigameRuntime( minigame, target );

            runtime.Start( null );

            return runtime;
        }


        private void OnDestroy() {
            if (IsApplicationShuttingDown || runtime == null) return;

            runtime.Dispose();
        }


        private void Update() {
            if (runtime == null) return;

            runtime.Update();
        }

        public MinigameRuntime Runtime => runtime;
    }
}
