/*
 * A swipe scroller that lays out child windows horizontally or vertically inside one container
 * Button, _scrollingNodes. The container is moved by changing its AnchorPoint. On press, the touch
 * ID and position are recorded. On move, the container is dragged by the pixel delta divided by
 * its size. On release, the last delta goes into a history of up to five, which sets a velocity.
 * Update then divides the velocity every frame and snaps to the nearest node once it is small or
 * changes sign. _Reconstruct rebuilds the container from _scrollingNodesList. The selected index
 * and an optional cursor window follow the position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Ixrivan.Engine.Gui.Element.Interfaces;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	public class ScrollWindow : Window, INestedGuiMenu, IGuiMenuBase
	{
		public ScrollWindow()
		{
			IsHandlingInput = true;
		}

		public ScrollWindow(string name) : base(name)
		{
			IsHandlingInput = true;
		}

		public bool IsScrollingWithCursorEnabled
		{
			set
			{
			}
		}

		public int Spacing { get; set; }

		public ScrollWindowType Type
		{
			set
			{
				_type = value;
			}
		}

		public CursorPosition ScrollCursorPosition
		{
			set
			{
				_cursorPosition = value;
			}
		}

		/// <summary>
		/// This writes to the container that _Reconstruct creates, so it needs _Reconstruct to have
		/// run. X is forced to 0.
		/// </summary>
		public float ScrollingNodesPosition
		{
			set
			{
				_scrollingNodes.AnchorPoint = new Vector2(0f, value);
			}
		}

		public float SlowingCoef
		{
			set
			{
				// The same value is the per-frame divisor in Update and the release multiplier in
				// ScrollingNodesPreviewReleased.
				VELOCITY_COEF = value;
			}
		}

		public virtual void AddNode(Window scrollNode)
		{
			// The node only joins the list. It is shown once _Reconstruct adds the list to the
			// container.
			_scrollingNodesList.Add(scrollNode);
		}

		public void SetScrollCursor(Window window)
		{
			_scrollCursorWindow = window;
		}

		public void SetScrollCursorWindowSize(float width, float height)
		{
			// The cursor is a plain black rectangle of the given size.
			var cursor = new UiRectangle("testcursor");
			var color = new ColorSprite(Color.Black) { Size = new Vector2(width, height) };
			cursor.AddRenderNode(color);
			SetScrollCursor(cursor);
		}

		public void SetScrollToNodePosition(int nodeIndex)
		{
			// Indexes outside the list are ignored without any message.
			if (nodeIndex < _scrollingNodesList.Count && nodeIndex >= 0)
			{
				SelectedNodeIndex = nodeIndex;
				if (_type == ScrollWindowType.Horizontal)
				{
					// The container's anchor on the scroll axis is set to the node's anchor there,
					// and the other axis is centred.
					_scrollingNodes.AnchorPoint = new Vector2(_scrollingNodesList[_selectedNodeIndex].AnchorPoint.X, 0.5f);
				}
				else
				{
					_scrollingNodes.AnchorPoint = new Vector2(0.5f, _scrollingNodesList[_selectedNodeIndex].AnchorPoint.Y);
				}
				_UpdateScrollCursorPosition();
			}
		}

		Window SelectedNode
		{
			get
			{
				return _scrollingNodesList[_selectedNodeIndex];
			}
		}

		void _RevealSelectedNode()
		{
			// With no nodes, SelectedNode would index an empty list.
			if (_scrollingNodesList.Count == 0)
			{
				return;
			}
			if (_type == ScrollWindowType.Horizontal)
			{
				_scrollingNodes.AnchorPoint = new Vector2(SelectedNode.AnchorPoint.X, 0.5f);
			}
			else
			{
				_scrollingNodes.AnchorPoint = new Vector2(0.5f, SelectedNode.AnchorPoint.Y);
			}
			_UpdateScrollCursorPosition();
		}

		void _SelectNearestNode()
		{
			if (_type == ScrollWindowType.Horizontal)
			{
				int resultIndex = 0;
				// The node nearest to the container on the scroll axis wins. Ties keep the earlier
				// node because the test is strict. Nodes farther than 5000 leave index 0.
				float dist = 5000f;

				for (int i = 0; i < _scrollingNodesList.Count; ++i)
				{
					float tempDist = Math.Abs(_scrollingNodes.Position.X - _scrollingNodesList[i].Position.X);
					if (tempDist < dist)
					{
						dist = tempDist;
						resultIndex = i;
					}
				}


				SelectedNodeIndex = resultIndex;
			}
			else
			{
				int resultIndex = 0;
				float dist = 5000f;

				for (int i = 0; i < _scrollingNodesList.Count; ++i)
				{
					float tempDist = Math.Abs(_scrollingNodes.Position.Y - _scrollingNodesList[i].Position.Y);
					if (tempDist < dist)
					{
						dist = tempDist;
						resultIndex = i;
					}
				}
				SelectedNodeIndex = resultIndex;
			}

			_RevealSelectedNode();
		}

		void _UpdateScrollPosition()
		{
			if (_type == ScrollWindowType.Horizontal)
			{
				// The cross-axis anchor is forced back to 0.5 after each inertia step.
				Vector2 pos = new Vector2(_scrollingNodes.AnchorPoint.X, 0.5f);
				_scrollingNodes.AnchorPoint = pos;
			}
			else
			{
				Vector2 pos = new Vector2(0.5f, _scrollingNodes.AnchorPoint.Y);
				_scrollingNodes.AnchorPoint = pos;
			}
		}

		void _UpdateScrollCursorPosition()
		{
			if (_scrollCursorWindow != null)
			{
				if (_type == ScrollWindowType.Horizontal)
				{
					// The cursor anchor is (V - (V + c - 10) * a) / V. With visible width 300 and
					// cursor width 20, anchor a = 0 gives 1 and a = 1 gives -10/300.
					_scrollCursorWindow.AnchorPoint = new Vector2((VisibleScollWindowSize.X - ((VisibleScollWindowSize.X + _scrollCursorWindow.Size.X - 10f) * _scrollingNodes.AnchorPoint.X)) / VisibleScollWindowSize.X, 0.5f);
				}
				else
				{
					_scrollCursorWindow.AnchorPoint = new Vector2(0.5f, (VisibleScollWindowSize.Y - ((VisibleScollWindowSize.Y + _scrollCursorWindow.Size.Y - 10f) * _scrollingNodes.AnchorPoint.Y)) / VisibleScollWindowSize.Y);
				}
			}
		}

		public void ClearScroll()
		{
			// Only the list is emptied. The nodes stay in the container until _Reconstruct
			// replaces it.
			_scrollingNodesList.Clear();
		}

		void _Reconstruct()
		{
			// The old container is detached and emptied first, so each node can be added to the
			// new one.
			if (_scrollingNodes != null)
			{
				RemoveChild(_scrollingNodes);
				_scrollingNodes.ClearChildren();
			}

			// The new container is a Button of the window's Size with IsMoving turned off.
			_scrollingNodes = new Button(Size, new Vector2(0f, 0f), "scrolling_node");
			_scrollingNodes.IsMoving = false;

			// Gets horizontal scroll window
			if (_type == ScrollWindowType.Horizontal)
			{
				foreach (Window window in _scrollingNodesList)
				{
					_scrollingNodes.AddChild(window);
				}
				_UpdateHorizontalWindow();
			}
			else  // Gets vertical scroll window
			{
				foreach (Window window in _scrollingNodesList)
				{
					_scrollingNodes.AddChild(window);
				}
				_UpdateVerticalWindow();
			}

			AddChild(_scrollingNodes);
			SetScrollCursor(_scrollCursorWindow);
		}

		void _UpdateHorizontalWindow()
		{
			if (_scrollingNodesList.Count > 0)
			{
				// Each anchor is a fraction of the first node's width. With a first width of 100,
				// Spacing 10 and the previous node at position 0 with width 100, the next anchor
				// is 110 / 100 = 1.1.
				float tempWidth = _scrollingNodesList[0].Size.X;
				_scrollingNodesList[0].AnchorPoint = new Vector2(0f, 0.5f);

				for (int i = 1; i < _scrollingNodesList.Count; ++i)
				{
					_scrollingNodesList[i].AnchorPoint = new Vector2((_scrollingNodesList[i - 1].Position.X + _scrollingNodesList[i - 1].Size.X + Spacing) / tempWidth, 0.5f);
				}
			}
		}

		void _UpdateVerticalWindow()
		{
			if (_scrollingNodesList.Count > 0)
			{
				float tempHeight = _scrollingNodesList[0].Size.Y;
				_scrollingNodesList[0].AnchorPoint = new Vector2(0.5f, 0f);

				for (int i = 1; i < _scrollingNodesList.Count; ++i)
				{
					_scrollingNodesList[i].AnchorPoint = new Vector2(0.5f, (_scrollingNodesList[i - 1].Position.Y + _scrollingNodesList[i - 1].Size.Y + Spacing) / tempHeight);
				}
			}
		}

		void _ScrollCursorWindowTouchEvent(Window window, Touch touch)
		{
			_selectedCursor = true;
		}

		public override void Update(TimeSpan gameTime)
		{
			base.Update(gameTime);

			// With no fling and no velocity, the cursor-drag flag is cleared.
			if (!_isScrolling && _velocity == 0f)
			{
				_selectedCursor = false;
			}

			// Inertia runs only after release, while no touch ID is held.
			if (_isScrolling && !_touchID.HasValue)
			{
				// A swipe sum of 60 gives velocity 2400, which falls to 60, 1.5, 0.0375 and then
				// 0.0009 on the next frame, so the snap comes in the fourth frame.
				_velocity = _velocity / VELOCITY_COEF;

				if (Math.Abs(_velocity) < 0.01f)
				{
					_selectedCursor = false;
					_velocity = 0f;
					_SelectNearestNode();
				}

				if (_type == ScrollWindowType.Horizontal)
				{
					_HorizontalUpdateMoving(_velocity);
				}
				else
				{
					_VerticalUpdateMoving(_velocity);
				}

				// After a snap the velocity is 0. Its sign then differs from the stored sign, so
				// scrolling stops and the nearest node is selected again.
				if (_lastVelocitySign != Math.Sign(_velocity))
				{
					_isScrolling = false;
					_SelectNearestNode();
				}
			}
		}

		void _VerticalUpdateMoving(float delta)
		{
			// Pixels are turned into anchor units by dividing by the container's size.
			_scrollingNodes.AnchorPoint += new Vector2(0f, delta / _scrollingNodes.Height);
			_UpdateScrollPosition();
		}

		void _HorizontalUpdateMoving(float delta)
		{
			_scrollingNodes.AnchorPoint += new Vector2(delta / _scrollingNodes.Width, 0f);
			_UpdateScrollPosition();
		}

		void _ScrollingNodesPreviewTouchEvent(Window window, Touch touch)
		{
			switch (touch.State)
			{
				case TouchState.Pressed:
					_ScrollingNodesPreviewPressed(window, touch);
					break;
				case TouchState.Moved:
					_ScrollingNodesPreviewMoved(window, touch);
					break;
				case TouchState.Released:
					ScrollingNodesPreviewReleased(window, touch);
					break;
			}
		}

		void _ScrollingNodesPreviewPressed(Window window, Touch touch)
		{
			_touchID = touch.ID;
			_previousPosition = touch.Position;
		}

		void _ScrollingNodesPreviewMoved(Window window, Touch touch)
		{
			// Other fingers are ignored while one is tracked. Before any press, every touch drags.
			if (_touchID.HasValue && touch.ID != _touchID)
			{
				return;
			}

			Vector2 tempPos = _previousPosition;
			Vector2 deltaPos = Vector2.Zero;
			if (_type == ScrollWindowType.Horizontal)
			{
				deltaPos.X = touch.Position.X - tempPos.X;
				_previousPosition = touch.Position;
				_HorizontalMoveScrollingNodes(tempPos, touch.Position);
			}
			else
			{
				deltaPos.Y = touch.Position.Y - tempPos.Y;
				_previousPosition = touch.Position;
				_VerticalMoveScrollingNodes(tempPos, touch.Position);
			}

			if (deltaPos.X != 0 || deltaPos.Y != 0)
			{
				_touchDeltaForHistory = deltaPos.X != 0 ? deltaPos.X : deltaPos.Y;
				// Scrolling stays on while the current delta has the same sign as the oldest
				// stored delta, or while no history exists.
				_isScrolling = _touchDeltasHistory.Count == 0 || Math.Sign(_touchDeltasHistory[0]) == Math.Sign(_touchDeltaForHistory);
			}
		}

		void ScrollingNodesPreviewReleased(Window window, Touch touch)
		{
			if (_touchID.HasValue && _touchID == touch.ID)
			{
				_touchID = null;
				_touchDeltasHistory.Add(_touchDeltaForHistory);

				// After the sixth entry is added, the oldest one is dropped, so at most five
				// remain.
				if (_touchDeltasHistory.Count == TOUCH_HISTORY_SIZE + 1)
				{
					_touchDeltasHistory.RemoveAt(0);
				}

				float totalSum = 0;
				foreach (float val in _touchDeltasHistory)
				{
					totalSum += val;
				}

				// A total under 50 counts as no fling, and the nearest node is selected at once.
				if (Math.Abs(totalSum) < TOUCH_HISTORY_MIN_SUM_TO_SCROLL)
				{
					_isScrolling = false;
					_SelectNearestNode();
				}

				// The sign follows the swipe's direction, or is 0 when the sum is 0.
				_velocity = totalSum * VELOCITY_COEF;
				_lastVelocitySign = Math.Sign(_velocity);
			}
		}

		void _HorizontalMoveScrollingNodes(Vector2 start, Vector2 finish)
		{
			float width = _scrollingNodes.Width;
			_scrollingNodes.AnchorPoint += new Vector2((finish.X - start.X) / width, 0f);
		}

		void _VerticalMoveScrollingNodes(Vector2 start, Vector2 finish)
		{
			float height = _scrollingNodes.Height;
			_scrollingNodes.AnchorPoint += new Vector2(0f, (finish.Y - start.Y) / height);
		}

		Window IGuiMenuBase.GuiMenuItem
		{
			get
			{
				return this;
			}
		}

		delegate void UpdateMovingHandler(float delta);

		Window _scrollCursorWindow;
		Window _scrollCursor;
		Button _scrollingNodes;
		List<Window> _scrollingNodesList = new List<Window>();
		int _selectedNodeIndex;
		bool _isScrolling;
		float _velocity;
		int _lastVelocitySign;
		int? _touchID;
		const float TOUCH_DELTA = 7f;
		float VELOCITY_COEF = 40f;
		ScrollWindowType _type;
		const float SCROLL_CURSOR_OFFSET = 5f;
		ScrollWindow.UpdateMovingHandler _UpdateMoving;
		Vector2 _previousPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool _selectedCursor;

		const int TOUCH_HISTORY_SIZE = 5;
		const int TOUCH_HISTORY_MIN_SUM_TO_SCROLL = 50;
		List<float> _touchDeltasHistory = new List<float>();
		float _touchDeltaForHistory;
		CursorPosition _cursorPosition;
		public Vector2 VisibleScollWindowSize { get; private set; }

		int SelectedNodeIndex
		{
			set
			{
				// An out-of-range index is logged and the previous selection is kept.
				if (value < _scrollingNodesList.Count && value >= 0)
				{
					_selectedNodeIndex = value;
				}
				else
				{
					Log.Debug("Selected node index out of array");
				}
			}
		}
	}
}
