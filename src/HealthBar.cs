using UnityEngine;
using System;

/**
 * Draws a healthbar in world space.
 */
public class HealthBar {

	public enum Direction { LEFT_TO_RIGHT, RIGHT_TO_LEFT };

	// Basics
	private int maxHealth;
	private int minHealth;
	private Direction direction;
	private int health;

	// Positioning and size
	private Vector3 position;
	private float width;
	private float height;
	private float borderSize;

	// Colors
	private Color borderColor;
	private Color healthColor;
	private Color damageColor;

	// Toggle on and off
	private bool hasBorder;

	/**
	 * Constructs a default size health bar with the 
	 * default direction of damage and colors. Note that the health
	 * bar must have a texture applied to it that is white. Ie you cannot use 
	 * no texture or a black texture. If you wish to use a custom uniformly colored texture,
	 * you must leave the color fields as null. If you set the color fields, then the color
	 * will overwrite whatever the texture is.
	 * 
	 * Health bar is place at (0, 0, 0) in world space.
	 */
	public HealthBar() {
		// The basics.
		MaxHealth = 100;
		MinHealth = 0;
		// Set after MaxHealth and MinHealth because the Health setter clamps against them.
		Health = 100;

		// Position and size.
		position = new Vector3(0, 0, 0);
		// Width and height are half-extents: the quad spans position.x plus or minus width, so the
		// default bar is 19.2 units wide.
		width = 9.6f;
		height = 0.52f;
		borderSize = 0.1f;

		// Colors
		BorderColor = new Color(0, 0, 1);
		HealthColor = new Color(0, 1, 0);
		DamageColor = new Color(1, 0, 0);

		// Direction. Ie cover from left to right or cover from right to left.
		direction = Direction.LEFT_TO_RIGHT;

		// True by default.
		HasBorder = true;
	}

	/**
	 * Sets the width of the health bar.
	 */
	public float Width {
		get {
			return width;
		}
		set {
			width = value;
		}
	}

	/**
	 * Sets the height of the health bar.
	 */
	public float Height {
		get {
			return height;
		}
		set {
			height = value;
		}
	}

	/**
	 * Sets the border size of the health bar if there is a border, disregarded otherwise.
	 */
	public float BorderSize {
		get {
			return borderSize;
		}
		set {
			borderSize = value;
		}
	}

	/**
	 * Get the current health.
	 * 
	 * Set amount of health.
	 */
	public int Health {
		get {
			return health;
		}
		set {
			health = value;
			// Clamped into [minHealth, maxHealth]; with defaults, setting 120 stores 100 and
			// setting -5 stores 0.
			health = Math.Min(Math.Max(health, minHealth), maxHealth);
		}
	}

	/**
	 * Get max health.
	 * 
	 * Set the max health.
	 */
	public int MaxHealth {
		get {
			return maxHealth;
		}
		set {
			// Changing the limits does not re-clamp the current health.
			maxHealth = value;
		}
	}

	/**
	 * Get the min health.
	 * 
	 * Set the min health.
	 */
	public int MinHealth {
		get {
			return minHealth;
		}
		set {
			minHealth = value;
		}
	}

	/**
	 * Set the position.
	 */
	public Vector3 Position {
		get {
			return position;
		}
		set {
			position = value;
		}
	}

	/**
	 * Set the color of the border.
	 */
	public Color BorderColor {
		get {
			return borderColor;
		}
		set {
			borderColor = value;
		}
	}

	public Color HealthColor {
		get {
			return healthColor;
		}
		set {
			healthColor = value;
		}
	}

	public Color DamageColor {
		get {
			return damageColor;
		}
		set {
			damageColor = value;
		}
	}

	/**
	 * Set the direction to damage. Ie cover from left to right or 
	 * cover from right to left.
	 */
	public Direction DamageDirection {
		get {
			return direction;
		}
		set {
			direction = value;
		}
	}

	/**
	 * Turn on or off the border.
	 */
	public bool HasBorder {
		get {
			return hasBorder;
		}
		set {
			hasBorder = value;
		}
	}

	/*
	 * Draws the healthbar. 
	 * 
	 * It starts out by drawing the border, if there is one. Then draws the
	 * damage bar at the specified loc.
	 * It then takes the amount of health and calculates how far it needs to draw it.
	 * Then draws the health bar based on those calculations.
	 */
	public void Draw(Material matBorder, Material matDamage, Material matHealth) {
		// Draw the border first
		if (HasBorder) {
			GL.PushMatrix ();
			matBorder.SetPass (0);
			GL.Begin (GL.QUADS);
			GL.TexCoord2 (0, 0);
			// The border quad grows by borderSize on every side, so it only shows as a frame
			// around the damage quad.
			GL.Vertex3 (Position.x - width - borderSize, Position.y + height + borderSize, Position.z);
			GL.TexCoord2 (0, 1);
			GL.Vertex3 (Position.x + width + borderSize, Position.y + height + borderSize, Position.z);
			GL.TexCoord2 (1, 1);
			GL.Vertex3 (Position.x + width + borderSize, Position.y - height - borderSize, Position.z);
			GL.TexCoord2 (0, 1);
			GL.Vertex3 (Position.x - width - borderSize, Position.y - height - borderSize, Position.z);
			GL.End ();
			GL.PopMatrix ();
		}
		
		// Draw the damage bar
		GL.PushMatrix ();
		matDamage.SetPass (0);
		
		GL.Begin (GL.QUADS);
		GL.TexCoord2 (0, 0);
		GL.Vertex3 (Position.x - width, Position.y + height, Position.z);
		GL.TexCoord2 (0, 1);
		GL.Vertex3 (Position.x + width, Position.y + height, Position.z);
		GL.TexCoord2 (1, 1);
		GL.Vertex3 (Position.x + width, Position.y - height, Position.z);
		GL.TexCoord2 (0, 1);
		GL.Vertex3 (Position.x - width, Position.y - height, Position.z);
		GL.End ();
		
		GL.PopMatrix ();
		
		// Draw the health scalar
		float leftmost = Position.x - width;
		float rightmost = Position.x + width;
		// A maxHealth of 0 divides by zero here.
		float healthPercentage = (float)health / (float)maxHealth;
		
		// Example: health 75 of 100 with width 4.8 gives 0.75 * 9.6 = 7.2 units of bar.
		float offsetFromLeftMost = healthPercentage * (rightmost - leftmost);
		
		GL.PushMatrix();
		matHealth.SetPass(0);
		// LEFT_TO_RIGHT anchors the health quad at the right edge so damage uncovers red from the
		// left; RIGHT_TO_LEFT anchors at the left edge.
		if(direction == Direction.LEFT_TO_RIGHT) {
			GL.Begin (GL.QUADS);
			GL.TexCoord2(0, 0);
			GL.Vertex3(rightmost, Position.y + height, Position.z);
			GL.TexCoord2(0, 1);
			GL.Vertex3(rightmost, Position.y - height, Position.z);
			GL.TexCoord2(1, 1);
			GL.Vertex3(rightmost - offsetFromLeftMost, Position.y - height, Position.z);
			GL.TexCoord2(0, 1);
			GL.Vertex3(rightmost - offsetFromLeftMost, Position.y + height, Position.z);
			GL.End();
		} else {
			GL.Begin (GL.QUADS);
			GL.TexCoord2(0, 0);
			GL.Vertex3(leftmost, Position.y + height, Position.z);
			GL.TexCoord2(0, 1);
			GL.Vertex3(leftmost + offsetFromLeftMost, Position.y + height, Position.z);
			GL.TexCoord2(1, 1);
			GL.Vertex3(leftmost + offsetFromLeftMost, Position.y - height, Position.z);
			GL.TexCoord2(0, 1);
			GL.Vertex3(leftmost, Position.y - height, Position.z);
			GL.End();
		}
		
		GL.PopMatrix();
	}
	public void Update() {}
}
