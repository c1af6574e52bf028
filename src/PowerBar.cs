/*
 * Holds the settings of a horizontal bar and draws it in world space with Unity's immediate-mode
 * GL calls, as up to three flat quads: an optional border, a background, and a fill whose width
 * follows PowerLevel / MaxPowerLevel. Width and height are half-extents around Position, so the
 * bar spans Position.x ± width and Position.y ± height. Most properties only store their value;
 * PowerLevel alone clamps, and only against the bounds in place when it is assigned. Changing
 * MinPowerLevel or MaxPowerLevel later does not re-clamp the stored level.
 */
using System;
using UnityEngine;

public class PowerBar {
    public enum Direction {
       LEFT_TO_RIGHT,
       RIGHT_TO_LEFT
    };
  /// <summary>
  /// Bounds that PowerLevel is clamped into; MaxPowerLevel is also the denominator of the fill
  /// ratio in both Draw overloads.
  /// </summary>
  private int maxPowerLevel;
  private int minPowerLevel;
  
  private Direction direction;
  
  private int powerLevel;
    
    private Vector3 position;
     private float width;

    private float height;
    
    private float borderSize;
  private Color borderColor;
  private Color powerLevelColor;
  private Color backColor;
  private bool hasBorder;
  

  public PowerBar () {
    // The bounds are set before PowerLevel because every field starts at 0; assigning the level
    // first would clamp it into 0..0.
    MaxPowerLevel = 10;
    MinPowerLevel = 0;
    PowerLevel = 0;
    
    position = new Vector3(0,0,0);
      // Half-extents, so the default bar is 17.8 by 1.04 units in full.
      width = 8.90f;
      height = 0.52f;
    // The border quad extends this far beyond the background on every side.
    borderSize = 0.10f;
    BorderColor = new Color(0, 0, 1);
    PowerLevelColor = new Color(0, 1, 0);
    BackColor = new Color(1, 0, 0);
    // Chooses which edge the fill grows from; it is exposed through DamageDirection.
    direction =  Direction.LEFT_TO_RIGHT;
    HasBorder = true;
      
  }

  public float Width {
    get { return width; }
    set { width = value; }
  }

  public float Height {
    get { return height; }
    set { height = value; }
  }

  public float BorderSize {
    get { return borderSize; }
    set { borderSize = value; }
  }

  public int PowerLevel {
    get { return powerLevel; }
    set {
      powerLevel = value;
      // Max is applied after Min, so with bounds 0..10 a value of 14 becomes 10 and -3 becomes 0;
      // if Min exceeds Max, the result is Max.
      powerLevel = Math.Min(Math.Max(powerLevel, minPowerLevel), maxPowerLevel);
    }
  }
  
  public int MaxPowerLevel {
    get { return maxPowerLevel; }
    set {
      // Stores the bound only; a level already above a lowered maximum stays as it is until
      // PowerLevel is assigned again.
      maxPowerLevel = value;
    }
  }
  
  public int MinPowerLevel {
    get { return minPowerLevel; }
    set {
      minPowerLevel = value;     
    }
  }
  
  
  public Vector3 Position {
    get { return position; }
    set { position = value; }
  }
  
  public Color BorderColor {
    get { return borderColor; }
    set {
      borderColor = value;       
    }
  }
  
  public Color PowerLevelColor {
    get { return powerLevelColor; }
    set {
      powerLevelColor = value;       
    }
  }
  
  public Color BackColor {
    get { return backColor; }
    set {
      backColor = value;       
    }
  }
  
  /// <summary>
  /// Public name for the direction field read by both Draw overloads.
  /// </summary>
  public Direction DamageDirection {
    get { return direction; }
    set {
      direction = value;       
    }
  }
  
  public bool HasBorder {
    get { return hasBorder; }
    set {
      hasBorder = value;       
    }
  }
    /// <summary>
    /// Draws the border, then the background, then the fill, so each later quad covers the earlier
    /// ones. Each pass binds its material with SetPass before GL.Begin. The push and pop around
    /// each pass keep any matrix changes local to that quad.
    /// </summary>
    public void Draw(Material matBorder, Material matBack, Material matPower) {
        // Border
        if (HasBorder) {
            GL.PushMatrix();
            matBorder.SetPass(0);

            GL.Begin(GL.QUADS);
   
            GL.TexCoord2(0, 0);   
            // The border corners are the background corners pushed out by borderSize, so a ring of
            // that thickness shows around the background.
            GL.Vertex3(Position.x - width - borderSize, Position.y + height + borderSize, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(Position.x + width + borderSize, Position.y + height + borderSize, Position.z);
   
            GL.TexCoord2(1, 1);   
            GL.Vertex3(Position.x + width + borderSize, Position.y - height - borderSize, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(Position.x - width - borderSize, Position.y - height - borderSize, Position.z);

            GL.End();
            GL.PopMatrix();
      }
      // End Border

        GL.PushMatrix();
      // The background covers the full bar, so the part the fill leaves empty shows in this
      // material.
      matBack.SetPass(0);

        GL.Begin(GL.QUADS);
        
      GL.TexCoord2(0, 0);   
      GL.Vertex3(Position.x - width, Position.y + height, Position.z);
        
      GL.TexCoord2(0, 1);   
      GL.Vertex3(Position.x + width, Position.y + height, Position.z);
        
      GL.TexCoord2(1, 1);   
      GL.Vertex3(Position.x + width, Position.y - height, Position.z);
        
      GL.TexCoord2(0, 1);   
      GL.Vertex3(Position.x - width, Position.y - height, Position.z);

        GL.End();
        GL.PopMatrix();

        // Power        

        float leftX = Position.x - width;
        float rightX = Position.x + width;
        // Example: level 4 with maximum 10 gives a ratio of 0.4; with the default width 8.9 the
        // fill is 0.4 × 17.8 = 7.12 units wide.
        float powerRatio = (float)PowerLevel / (float)MaxPowerLevel;
        float modWidth = powerRatio * (rightX - leftX);

        GL.PushMatrix();
        matPower.SetPass(0);

        // LEFT_TO_RIGHT anchors the fill at the right edge and extends it leftward by modWidth;
        // the other branch anchors it at the left edge and extends it rightward.
        if (direction == Direction.LEFT_TO_RIGHT) {
            GL.Begin(GL.QUADS);
   
            GL.TexCoord2(0, 0);   
            GL.Vertex3(rightX, Position.y + height, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(rightX, Position.y - height, Position.z);
   
            GL.TexCoord2(1, 1);   
            GL.Vertex3(rightX - modWidth, Position.y - height, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(rightX - modWidth, Position.y + height, Position.z);

            GL.End();
        }
        else {
            GL.Begin(GL.QUADS);
   
            GL.TexCoord2(0, 0);   
            GL.Vertex3(leftX, Position.y + height, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(leftX + modWidth, Position.y + height, Position.z);
   
            GL.TexCoord2(1, 1);   
            GL.Vertex3(leftX + modWidth, Position.y - height, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(leftX, Position.y - height, Position.z);

            GL.End();
        }

        GL.PopMatrix();
        // End Power
    }
    
    /// <summary>
    /// Draws only the fill quad, with the same geometry and direction rule as the last pass of the
    /// three-material overload, and no border or background.
    /// </summary>
    public void Draw(Material matPower) {

        // Power        

        float leftX = Position.x - width;
        float rightX = Position.x + width;
        float powerRatio = (float)PowerLevel / (float)MaxPowerLevel;
        float modWidth = powerRatio * (rightX - leftX);

        GL.PushMatrix();
        matPower.SetPass(0);

        if (direction == Direction.LEFT_TO_RIGHT) {
            GL.Begin(GL.QUADS);
   
            GL.TexCoord2(0, 0);   
            GL.Vertex3(rightX, Position.y + height, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(rightX, Position.y - height, Position.z);
   
            GL.TexCoord2(1, 1);   
            GL.Vertex3(rightX - modWidth, Position.y - height, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(rightX - modWidth, Position.y + height, Position.z);

            GL.End();
        }
        else {
            GL.Begin(GL.QUADS);
   
            GL.TexCoord2(0, 0);   
            GL.Vertex3(leftX, Position.y + height, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(leftX + modWidth, Position.y + height, Position.z);
   
            GL.TexCoord2(1, 1);   
            GL.Vertex3(leftX + modWidth, Position.y - height, Position.z);
   
            GL.TexCoord2(0, 1);   
            GL.Vertex3(leftX, Position.y - height, Position.z);

            GL.End();
        }

        GL.PopMatrix();
        // End Power
    }
    
    public void Update() {
 
    }
}
