/*
 * A paged horizontal scroller. Nodes sit side by side in a container, _scrollingNodes, each one
 * window width plus _offset from the last. A row of cursors, one per node, sits in
 * _scrollCursorsWnd. On touch release, the container either stays or is animated one first-node
 * width left or right with MoveToEasing. AddNode, Offset and SetTouchScrollArea use
 * _scrollingNodes directly, and SetTouchScrollArea also uses _scrollCursorsWnd, so both need
 * assigning first.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Animation;

namespace Ixrivan.Engine.Gui.Element
{
	public class StepScrollWindow : Window
	{
		public StepScrollWindow()
		{
		}

		public StepScrollWindow(string name) : base(name)
		{
		}

		public int ScrollCursorsOffset
		{
			set
			{
				_scrollCursorsOffset = value;
			}
		}

		public int Offset
		{
			set
			{
				// Nodes are rescaled and the container's width is reset to 0 before the new
				// spacing is laid out.
				_scrollingNodesList.ForEach(node => node.ApplyScale());
				_scrollingNodes.Size = new Vector2(0, Size.Y);
				_offset = value;
				UpdateWindow();
				UpdateScrollCursorsWindow();
			}
		}

		public string CurrentCursorImageName
		{
			set
			{
				_currentCursorImageName = value;
			}
		}

		public string CommonCursorImageName
		{
			set
			{
				_commonCursorImageName = value;
			}
		}

		public void AddNode(Window scrollNode)
		{
			_scrollingNodesList.Add(scrollNode);
			_scrollingNodes.AddChild(scrollNode);
			// The first node's width sets the page width used by the touch thresholds.
			if (_scrollingNodesList.Count == 1)
			{
				_firstElementWidth = _scrollingNodesList[0].Size.X;
			}

			// Each added node gets one cursor, and the cursor row is rebuilt.
			AddScrollCursor();

			UpdateScrollCursorsWindow();
		}

		void AddScrollCursor()
		{
			// The image only gives the cursor's size. The cursor itself is drawn as a black
			// rectangle.
			var picture = GE.ImageManager["dot"];
			var scrollCursor = new Window();

			var rectangle = new UiRectangle();
			var sprite = new ColorSprite(Color.Black) { Size = new Vector2(picture.Rectangle.Width, picture.Rectangle.Height) };
			rectangle.AddRenderNode(sprite);

			scrollCursor.AddChild(rectangle);
			_scrollCursors.Add(scrollCursor);
		}

		public void SetTouchScrollArea(float width, float height)
		{
			Size = new Vector2(width, height);
			_scrollingNodes.Size = new Vector2(0, height);
			UpdateScrollCursorsWindow();
			UpdateScrollCursors();
			// The cursor row is centred horizontally at the top.
			_scrollCursorsWnd.AnchorPoint = new Vector2(0.5f, 0f);
		}

		void UpdateCursorImages()
		{
			foreach (Window window in _scrollingNodesList)
			{
				// Nodes are rescaled only while no touch is in progress.
				if (!_isTouched)
				{
					window.ApplyScale();
				}
			}

			// An empty list hides the cursor row. Otherwise the old cursors are deleted, one
			// cursor is added per page and the count is stored.
			if (_numPages != _scrollingNodesList.Count)
			{
				// An empty list hides the row without clearing the old cursors, and the page count
				// is left unchanged.
				if (_scrollingNodesList.Count == 0)
				{
					_scrollCursorsWnd.IsVisible = false;
				}
				else
				{
					foreach (Window v in _scrollCursors)
					{
						_scrollCursorsWnd.RemoveChild(v);
					}
					_scrollCursors.Clear();

					for (int i = 0; i < _scrollingNodesList.Count; ++i)
					{
						AddScrollCursor();
					}

					_numPages = _scrollingNodesList.Count;
				}

				_ = GE.ImageManager[_currentCursorImageName];

				return;
			}
		}

		public void ClearScroll()
		{
			// Nodes leave the container, but the cursors stay until the row is rebuilt.
			_scrollingNodesList.ForEach(node => _scrollingNodes.RemoveChild(node));
			_scrollingNodesList.Clear();
			_numPages = 0;
			_currentPage = 0;
			_prevPage = 0;
		}

		void UpdateScrollCursorsWindow()
		{
			if (_scrollCursors.Count == 0)
			{
				return;
			}

			_scrollCursorsWnd.AnchorPoint = new Vector2(0.5f, 0f);
			// The row is emptied and refilled, so no cursor is added to it twice.
			_scrollCursorsWnd.ClearChildren();

			// Four cursors 16 wide with a gap of 8 give 4 * 16 + 3 * 8 = 88. The row's height is
			// fixed at 32.
			float width = _scrollCursors.Count * _scrollCursors[0].Size.X + (_scrollCursors.Count - 1) * _scrollCursorsOffset;
			_scrollCursorsWnd.Size = new Vector2(width, 32);

			foreach (Window c in _scrollCursors)
			{
				_scrollCursorsWnd.AddChild(c);
			}

			UpdateWindow();
			UpdateScrollCursors();
		}

		void UpdateWindow()
		{
			for (int i = 0; i < _scrollingNodesList.Count; ++i)
			{
				_scrollingNodesList[i].AnchorPoint = new Vector2(0, 0);
				// With width 300 and _offset 20, the pages sit at x = 0, 320 and 640.
				_scrollingNodesList[i].Position = new Vector2((Size.X + _offset) * i, 0);
			}
		}

		void UpdateScrollCursors()
		{
			if (_scrollingNodesList.Count == 0)
			{
				return;
			}

			// Math.Sign gives -1, 0 or 1, so this is 1 when the first node is left of zero, 0 at
			// zero, and -1 (out of range) to its right.
			_currentPage = -System.Math.Sign(_scrollingNodesList[0].Position.X);
			if (_currentPage >= _numPages || _currentPage < 0)
			{
				return;
			}
		}

		void UpdateEnabled()
		{
			foreach (Window w in _scrollingNodesList)
			{
				// The loop runs with the flag's current value before the count check below can
				// clear it. An enabled flag turns input off for each node and all of its
				// descendants.
				SetEnabledButtons(w, _isScrollingEnabled);
			}

			if (_scrollingNodesList.Count < 2)
			{
				_isScrollingEnabled = false;

				if (_scrollCursorsWnd != null)
				{
					_scrollCursorsWnd.IsVisible = false;
				}
			}
		}

		void SetEnabledButtons(Window window, bool enable)
		{
			// Input is the opposite of the flag: enable = true stops the window from handling
			// input.
			window.IsHandlingInput = !enable;

			foreach (Window w in window.Children)
			{
				SetEnabledButtons(w, enable);
			}
		}

		void ScrollingAreaTouchEvent(Window window, Touch touch)
		{
			switch (touch.State)
			{
				case TouchState.Pressed:
					TouchBegan(window, touch);
					break;
				case TouchState.Moved:
					TouchMoved(window, touch);
					break;
				case TouchState.Released:
					TouchEnded(window, touch);
					break;
			}
		}

		void TouchBegan(Window window, Touch touch)
		{
			// This reads the first node, so a touch needs at least one page.
			_firstElementWidth = _scrollingNodesList[0].Size.X;
			_isTouched = true;
		}

		void TouchMoved(Window window, Touch touch)
		{
		}

		void TouchEnded(Window window, Touch touch)
		{
			_isTouched = false;
			_firstElementWidth = _scrollingNodesList[0].Size.X;
			// The threshold is 20% of a page: 300 gives 60.
			float threshold = _firstElementWidth * _screeProcentToMoveToNextPage;

			// A container more than 60 to the right of zero stays where it is.
			if (_scrollingNodes.Position.X > threshold)
			{
				return;
			}

			// A container exactly at zero always moves one page left.
			if (_scrollingNodes.Position.X == 0)
			{
				MoveLeft(_scrollingNodes.Position.X, _firstElementWidth);
			}
			else
			{
				// If the first node has moved less than the threshold, the container goes one page
				// right. Otherwise it goes one page left.
				if (System.Math.Abs(_scrollingNodesList[0].Position.X) < threshold)
				{
					MoveRight(_scrollingNodes.Position.X, _firstElementWidth);
				}
				else
				{
					MoveLeft(_scrollingNodes.Position.X, _firstElementWidth);
				}
			}
		}

		void MoveLeft(float startPos, float width)
		{
			// The target keeps y at 0. Each progress step refreshes the page width and the current
			// page.
			var action = new MoveToEasing(_scrollingNodes, new Vector2(startPos - width, 0), 1, ScrollingFinished);
			action.Progress += x =>
			{
				_firstElementWidth = _scrollingNodesList[0].Size.X;
				UpdateScrollCursors();
			};
			_scrollingNodes.RunAnimationAction(action);
		}

		void MoveRight(float startPos, float width)
		{
			var action = new MoveToEasing(_scrollingNodes, new Vector2(startPos + width, 0), 1, ScrollingFinished);
			action.Progress += x =>
			{
				_firstElementWidth = _scrollingNodesList[0].Size.X;
				UpdateScrollCursors();
			};
			_scrollingNodes.RunAnimationAction(action);
		}

		void AnimationEnded()
		{
		}

		void ScrollingFinished()
		{
		}

		List<Window> _scrollingNodesList = new List<Window>();
		int _scrollCursorsOffset;
		bool _isScrollingEnabled;
		bool _isTouched;
		int _numPages;
		int _currentPage;
		int _prevPage;
		const float _screeProcentToMoveToNextPage = 0.2f;
		List<Window> _scrollCursors = new List<Window>();
		int _offset;
		string _currentCursorImageName;
		string _commonCursorImageName;
		public Window _scrollCursorsWnd;
		Window _scrollingNodes;
		float _firstElementWidth;
	}
}
