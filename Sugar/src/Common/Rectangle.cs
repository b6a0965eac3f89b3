/*
 * Axis-aligned rectangle with float origin and size, used to classify how one rectangle lies
 * relative to another and to compute their overlap. Every test first runs both rectangles through
 * Sanitize, so a negative width or height becomes an equivalent positive-size rectangle. Contains
 * tries full containment first, then no overlap, and otherwise reports partial overlap;
 * Intersection depends on that result before clipping edges. Comparisons allow a small fixed
 * tolerance.
 */
using System;
using System.Linq;

using UnityEngine;

//------------------------------------------------------------------------------
namespace Sugar.Common {
	//------------------------------------------------------------------------------
	public class Rectangle {

		//------------------------------------------------------------------------------ Types
		public enum BoundsCheck {
			Inside,
			Outide,
			PartiallyInside,
		}

		//------------------------------------------------------------------------------ Properties
		public Single Width { get; set; }
		public Single Height { get; set; }
		public Single X { get; set; }
		public Single Y { get; set; }
		public Vector2 Origin { 
			get { return new Vector2( X, Y ); }
			set {
				X = value.x;
				Y = value.y;
			}
		}
		public Vector2 Sides {
			get { return new Vector2( Width, Height ); }
			set {
				Width = value.x;
				Height = value.y;
			}
		}

		//------------------------------------------------------------------------------ Variables
		private Single errorMargin = 0.0045454544f;

		//------------------------------------------------------------------------------ User Methods
		public Rectangle() {}

		public Rectangle( Vector2 origin, Vector2 sides ) {
			this.Origin = origin;
			this.Sides = sides;
		}

		public Rectangle( Single x, Single y, Single width, Single height ) {
			this.Origin = new Vector2( x, y );
			this.Sides = new Vector2( width, height );
		}

		public BoundsCheck Contains( Rectangle otherRect ) {
			return Contains( this, otherRect );
		}

		/// <summary>
		/// Returns a copy with non-negative size and leaves the argument unchanged: a negative side
		/// is made positive and the origin moved back by that length, e.g. (10, 0, -4, 2) becomes
		/// (6, 0, 4, 2), covering the same area. It reads only the argument, not this instance.
		/// </summary>
		public Rectangle Sanitize( Rectangle rect ) {
			Rectangle sRect = new Rectangle( rect.Origin, rect.Sides );
			if( sRect.Width < 0 ) {
				sRect.Width = Mathf.Abs( sRect.Width );
				sRect.X -= sRect.Width;
			}
			if( sRect.Height < 0 ) {
				sRect.Height = Mathf.Abs( sRect.Height );
				sRect.Y -= sRect.Height;
			}
			return sRect;
		}

		/// <summary>
		/// Clips the two sanitized rectangles to the larger left/top edges and the smaller
		/// right/bottom edges, e.g. (0,0,10,10) with (5,5,10,10) gives (5,5,5,5); when the
		/// tolerance counts the pair as Outide, an all-zero rectangle is returned.
		/// </summary>
		public Rectangle Intersection( Rectangle otherRect ) {
			if( Contains( otherRect ) != BoundsCheck.Outide ) {
				Rectangle hostSanitized = Sanitize( this );
				Rectangle otherSanitized = Sanitize( otherRect );

				Single maxX = Mathf.Max( hostSanitized.Origin.x, otherSanitized.Origin.x );
				Single minX = Mathf.Min( hostSanitized.Origin.x + hostSanitized.Width, otherSanitized.Origin.x + otherSanitized.Width );
				Single maxY = Mathf.Max( hostSanitized.Origin.y, otherSanitized.Origin.y );
				Single minY = Mathf.Min( hostSanitized.Origin.y + hostSanitized.Height, otherSanitized.Origin.y + otherSanitized.Height );

				return new Rectangle( maxX, maxY, minX - maxX, minY - maxY );
			}

			return new Rectangle( 0, 0, 0, 0 );
		}

		public override string ToString() {
			return "[" + X + " " + Y + " " + Width + " " + Height + "]";
		}

		//------------------------------------------------------------------------------ Internal Methods
		private BoundsCheck Contains( Rectangle host, Rectangle other ) {
			// Containment is tested before no-overlap, so a rectangle that passes the containment
			// test is always reported as Inside.
			Rectangle sanitizedHost = Sanitize( host );
			Rectangle singantizedOther = Sanitize( other );

			Boolean allInside = CheckForCompleteteContainment( sanitizedHost, singantizedOther );
			if( allInside ) {
				return BoundsCheck.Inside;
			}

			Boolean noOverlap = CheckForNoOverlap( sanitizedHost, singantizedOther );
			if( noOverlap ) {
				return BoundsCheck.Outide;
			}

			return BoundsCheck.PartiallyInside;
		}

		private Boolean CheckForCompleteteContainment( Rectangle host, Rectangle otherRect ) {
			// errorMargin pulls each edge of otherRect inward, so otherRect may stick out past the
			// host by up to that margin on any side and still count as contained.
			Boolean beyondLeft = otherRect.X + errorMargin >= host.X;
			Boolean beyondRight = otherRect.X + otherRect.Width - errorMargin <= host.X + host.Width;
			Boolean beyondTop = otherRect.Y + errorMargin >= host.Y;
			Boolean beyondBottom = otherRect.Y + otherRect.Height - errorMargin <= host.Y + host.Height;
			if( beyondLeft && beyondRight && beyondTop && beyondBottom )
				return true;
			return false;
		}

		private Boolean CheckForNoOverlap( Rectangle host, Rectangle otherRect ) {
			// Touching edges count as no overlap, and so does an overlap thinner than errorMargin;
			// one separated side is enough.
			Boolean beyondLeft = otherRect.X + errorMargin >= host.X + host.Width;
			Boolean beyondRight = otherRect.X + otherRect.Width - errorMargin <= host.X;
			Boolean beyondTop = otherRect.Y + errorMargin >= host.Y + host.Height;
			Boolean beyondBottom = otherRect.Y + otherRect.Height - errorMargin <= host.Y;
			if( beyondLeft || beyondRight || beyondTop || beyondBottom )
				return true;
			return false;
		}
	}
}
