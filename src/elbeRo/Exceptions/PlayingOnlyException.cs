/*
 * Two exceptions for calls made in the wrong Unity mode; each reports a fixed Message whatever
 * text the constructor received.
 */
using System;
using UnityEngine;

namespace elbeRo.Exceptions {
	public class EditorOnlyException : Exception {
		public EditorOnlyException() {
		}
		public EditorOnlyException(string message) : base(message) {
		}
		public override string Message {
			get {
				return "This should only be called in Editor mode.";
			}
		}
	}
	public class PlayingOnlyException : Exception {
		public PlayingOnlyException() {
		}
		public PlayingOnlyException(string message) : base(message) {
		}
		public override string Message {
			get {
				return "This should only be called in Play mode.";
			}
		}
	}
}
