/*
 * Builds a prize wheel from a list of items and lets the player flick it. Drag handlers rotate the
 * transform directly and measure the last frame's angular speed. FixedUpdate hands that speed to a
 * 2D rigidbody, plays a tick sound as it turns, and reads the winning slice when it stops. The
 * result is reported through OnFinishedSpin. The state runs None → StartSpin → IsSpinning →
 * FinishedSpinning, and only Initialize resets it to None.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using BrightLib.Properties;
using elbeRo.General;
using System.Collections.Generic;
using ABExtensions;
using elbeRo.Extensions;
using elbeRo.Pooling;
using HorseHotel.GameLogic.Items;
using elbeRo.Audio;
using elbeRo.Attributes;
using elbeRo.AssetVerifier.Attributes;

namespace HorseHotel.UI.Dialogs
{
	[AddComponentMenu( "HorseHotel/UI/Dialogs/UI: Spinning Wheel" )]
	public sealed class UISpinningWheel : CachedMonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
	{
		private enum State
		{
			None,
			StartSpin,
			IsSpinning,
			FinishedSpinning
		}

		/// <summary>
		/// Receives the world position of the winning slice and that slice's item settings.
		/// </summary>
		public event Action<Vector3, ItemSettings> OnFinishedSpin;

		[SerializeField, VerifyNotNull]
		private GameObject itemPrefab = null;

		[SerializeField, VerifyNotNull, Header( "Ticker" )]
		private AudioObject tickerSound = null;
		[SerializeField, VerifyNotNull]
		private GameObject ticker = null;
		[SerializeField, AnimatorParameter( AnimatorControllerParameterType.Trigger, Target = "ticker")]
		private string tickerTrigger = null;
		/// <summary>
		/// Angle per ticker click: with 15°, a rotation of 31° gives tick 2, and each change of
		/// that floor value plays one tick sound.
		/// </summary>
		[SerializeField ]
		private float tickDegrees = 15f;

		private Rigidbody2D cachedRigidbody;

		private float baseAngle;
		private float velocity;
		private float lastAngle;

		private State state;

		private List<UISpinningWheelItem> items = new List<UISpinningWheelItem>();

		private int tick;

		private GoTweenConfig tickerTweenConfigLeft  = new GoTweenConfig().shake( new Vector3( 0, 0, -15 ), GoShakeType.Eulers, 1, false ).setEaseType( GoEaseType.Punch );
		private GoTweenConfig tickerTweenConfigRight = new GoTweenConfig().shake( new Vector3( 0, 0, -15 ), GoShakeType.Eulers, 1, false ).setEaseType( GoEaseType.Punch );


		public bool IsSpinning { get { return state == State.IsSpinning; } }


		protected override void Awake()
		{
			base.Awake();

			cachedRigidbody = GetComponent<Rigidbody2D>();
			if ( cachedRigidbody )
			{
				cachedRigidbody.isKinematic = true;
			}

			itemPrefab.SetActive( false );
		}



		/// <summary>
		/// All spinning needs a Rigidbody2D; without one the wheel can be dragged but a release
		/// never starts a spin.
		/// </summary>
		private void FixedUpdate()
		{
			if ( cachedRigidbody )
			{
				if ( state == State.StartSpin )
				{
					cachedRigidbody.isKinematic   = false;
					cachedRigidbody.angularVelocity = velocity;
					state                          = State.IsSpinning;
				}


				// At 1°/s or slower the spin ends: the body is frozen kinematic and the result is
				// read once, because state leaves IsSpinning.
				if ( state == State.IsSpinning && Mathf.Abs( cachedRigidbody.angularVelocity ) <= 1.0f )
				{
                    cachedRigidbody.isKinematic = true;
                    cachedRigidbody.angularVelocity = 0.0f;
					state                           = State.FinishedSpinning;
					Debug.Log( "Final rotation: " + Mathf.FloorToInt( cachedTransform.eulerAngles.z) );

					// Maps the final angle to a slice. With 8 items at 100°: 100·8/360 = 2.22,
					// rounded to 2. At 350°: 7.78 rounds to 8, which Mod wraps to 0.
					var index = Mathf.RoundToInt( Mathf.FloorToInt(cachedTransform.eulerAngles.z) * items.Count / 360.0f ).Mod( items.Count );
					Debug.Log( "Index: " + index );
					var item = items[index];
					var pos = item.cachedTransform.position;
					if ( OnFinishedSpin != null )
						OnFinishedSpin( pos, item.Item );
				}

			
				if ( Mathf.FloorToInt( cachedRigidbody.rotation / tickDegrees ) != tick )
				{
					tick = Mathf.FloorToInt( cachedRigidbody.rotation / tickDegrees );
					AudioManager.Play( tickerSound );
				}
			}
		}



		/// <summary>
		/// Resets the wheel to angle zero and state None, then lays out one pooled slice per item.
		/// colors needs at least as many entries as items.
		/// </summary>
		public void Initialize( List<ItemSettings> items, float radius, Color32[] colors )
		{
			this.items.Clear();

			state = State.None;
			if ( cachedRigidbody )
			{
				cachedRigidbody.MoveRotation( 0.0f );
				cachedRigidbody.isKinematic   = true;
				cachedRigidbody.angularVelocity = 0.0f;
			}

			cachedTransform.rotation = Quaternion.identity;

			tick = Mathf.FloorToInt( cachedTransform.rotation.eulerAngles.z / tickDegrees );

			cachedGameObject.ClearChildren<UISpinningWheelItem>();

			// Converts the radius from local to world units, so the slices follow the wheel's
			// scale.
			radius = cachedTransform.TransformVector( Vector3.up * radius ).magnitude;

			for ( int i = 0; i < items.Count; i++ )
			{
				// Slices start at the top and step clockwise. Sin gives x and cos gives y, so 90°
				// lands on the right.
				var angle = 360.0f / items.Count * i;
                var point = new Vector3(
					radius * Mathf.Sin( angle * Mathf.Deg2Rad ),
					radius * Mathf.Cos( angle * Mathf.Deg2Rad ),
                    0 );
                point = cachedTransform.rotation * point;

                var position = cachedTransform.position + point;
                var direction = position - cachedTransform.position;

				// Turns the slice so that its up axis points outward. For item 0, direction (0, r)
				// gives 90° − 90° = 0.
				var toAngle = Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg - 90;

				var go = GameObjectPool.Instantiate( itemPrefab, cachedTransform, position, Quaternion.Euler( 0f, 0f, toAngle ) );
				go.SetActive( true );

				var item = go.GetComponent<UISpinningWheelItem>();
				item.UpdateData( items[i], colors[i] );

				this.items.Add( item );
			}
		}



		/// <summary>
		/// Drag input only counts while the wheel is idle, so a spinning or finished wheel ignores
		/// it until Initialize.
		/// </summary>
		public void OnBeginDrag( PointerEventData eventData )
		{
			if ( state == State.None )
			{
				Vector3 direction = cachedRectTransform.ScreenPointToWorldPoint( eventData.position );
				direction -= cachedRectTransform.position;

				// baseAngle is the pointer angle minus the wheel's current angle, so OnDrag keeps
				// the grabbed point under the finger instead of jumping.
				baseAngle =  Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg;
				baseAngle -= Mathf.Atan2( transform.right.y, transform.right.x ) * Mathf.Rad2Deg;
				lastAngle = baseAngle;
				velocity  = 0.0f;
				if ( cachedRigidbody )
				{
					cachedRigidbody.isKinematic = true;
				}
			}
		}



		public void OnDrag( PointerEventData eventData )
		{
			if ( state == State.None )
			{
				Vector3 direction = cachedRectTransform.ScreenPointToWorldPoint( eventData.position );
				direction -= cachedRectTransform.position;

				float angle = Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg - baseAngle;

				transform.rotation = Quaternion.AngleAxis( angle, Vector3.forward );
				// Only the speed of the last drag frame counts, and this becomes the spin velocity
				// on release. The step is wrapped to ±180°, so a drag across ±180° keeps its size
				// and direction.
				velocity           = ( Mathf.Repeat( angle - lastAngle + 180f, 360f ) - 180f ) / Time.deltaTime;
				lastAngle          = angle;
			}
		}



		public void OnEndDrag( PointerEventData eventData )
		{
			if ( state == State.None )
			{
				Debug.Log( velocity );
				// Only a flick faster than 360°/s starts a spin. A slower release leaves the state
				// at None, so the wheel can be dragged again.
				if ( Mathf.Abs( velocity ) > 360 )
				{
					state = State.StartSpin;
				}
			}
		}
	}
}
