/*
 * Lays out a sprite-backed element inside a reference area, which is its parent element's rect or
 * the UI camera's view when it has no parent, using per-edge anchors and fractional indents.
 * UpdateElement picks a direction: with unlock set, UpdateBySprite reads the current transform and
 * sprite back into width, height, position and the indents; otherwise UpdateByParameters turns
 * those fields into scale and position on the transform. After that it updates every child, so
 * each child measures against its parent's freshly computed rect. Start registers the element with
 * UIManager, which links it into the tree and drives updates from the roots.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class UIElement : MonoBehaviour 
{
	/// <summary>
	/// Element whose rect serves as the reference area; when null the camera view is used instead,
	/// and UIManager reparents the transform under it.
	/// </summary>
	public UIElement parent;
	/// <summary>
	/// UIManager removes this element from prevParent's childrens list when it registers the
	/// element.
	/// </summary>
	public UIElement prevParent;
	/// <summary>
	/// UIManager fills this list; UpdateElement recurses into it after laying out this element.
	/// </summary>
	public List<UIElement> childrens;
	
	/// <summary>
	/// Centre and size of the reference area, refilled on every layout pass.
	/// </summary>
	Vector2 parentPos;
	Vector2 parentSize;
	
	SpriteRenderer sr;
	UICamera cam;	
	
	/// <summary>
	/// World-space bounds: the pivot's fraction of width and height is subtracted from the
	/// transform position to get the bottom-left corner.
	/// </summary>
	public Rect rect { get; private set; }

	/// <summary>
	/// No branch in either update method handles custom, so an edge set to custom leaves width and
	/// position as they were.
	/// </summary>
	public enum HorizontalAnchor
	{
		none,
		left,
		right,
		custom
	}

	public enum VerticalAnchor
	{
		none,
		top,
		bottom,
		custom		
	}
	
	public HorizontalAnchor leftAnchor;
	public HorizontalAnchor rightAnchor;	
	
	public VerticalAnchor topAnchor;
	public VerticalAnchor bottomAnchor;
	
	/// <summary>
	/// Each indent is a fraction of the reference size measured from the side its anchor names,
	/// e.g. leftAnchor left, leftIndent 0.1 and parent width 10 put the left edge 1 unit inside the
	/// parent's left edge.
	/// </summary>
	[Range(0,1)]
	public float leftIndent;
	[Range(0,1)]
	public float rightIndent;
	[Range(0,1)]
	public float topIndent;
	[Range(0,1)]
	public float bottomIndent;

	/// <summary>
	/// Offset of the transform from the reference centre; UpdateByParameters adds it to parentPos.
	/// </summary>
	public Vector2 position;
	/// <summary>
	/// Inputs when only one edge on an axis is anchored, outputs when both are or in sprite mode.
	/// </summary>
	public float width;
	public float height;
	
	public bool fitScreen;
		
	public bool preserveAspect;
		
	/// <summary>
	/// Sprite size in world units at scale 1, e.g. 200 px at 100 pixels per unit gives 2.
	/// </summary>
	Vector2 size;
		
	Vector2 scale;

    /// <summary>
    /// Selects sprite readback mode; Start clears it.
    /// </summary>
    public bool unlock = false;	
	
	/// <summary>
	/// Caches the renderer and camera, then registers so the manager can place the element in the
	/// tree.
	/// </summary>
	void Start () 
	{
		sr = GetComponent<SpriteRenderer>();
		cam = UICamera.instance;

        unlock = false;
		
		UIManager.Instance().UpdateElement(this);		
	}
	
	public void UpdateElement()
	{
		// Re-read on every call; while it is null nothing is laid out, children included.
		cam = UICamera.instance;
		
		if (cam == null)
		{
			return;
		}

        if (unlock)
        {
            UpdateBySprite();
        }
        else
        {
            UpdateByParameters();
        }



		// Children run after this element so they read its updated rect.
		if (childrens != null)
		{
			for (int i = 0; i < childrens.Count; i++)
			{
				childrens[i].UpdateElement();
			}
		}
	}

    /// <summary>
    /// Inverse of UpdateByParameters: derives size, position and indents from the transform as it
    /// stands.
    /// </summary>
    public void UpdateBySprite()
    {
        if (sr.sprite == null)
        {
            return;
        }

        if (parent == null)
        {            
            parentPos.x = cam.transform.position.x;
            parentPos.y = cam.transform.position.y;
            parentSize.x = cam.width;
            parentSize.y = cam.height;
        }
        else
        {               
            parentPos = parent.rect.center;
        
            parentSize.x = parent.rect.width;
            parentSize.y = parent.rect.height;
        }

        size.x = sr.sprite.rect.width / sr.sprite.pixelsPerUnit;
        size.y = sr.sprite.rect.height / sr.sprite.pixelsPerUnit;

        scale.x = transform.localScale.x;
        scale.y = transform.localScale.y;

        // World scale is the product of local scales up the transform chain, e.g. own 2 under a
        // parent at 0.5 gives 1.
        Transform parTr = transform;

        while (parTr.parent != null)
        {
            parTr = parTr.parent;

            scale.x *= parTr.localScale.x;
            scale.y *= parTr.localScale.y;
        }
               
        width = size.x * scale.x;
        height = size.y * scale.y;

        // Stored relative to the parent's rect centre, or as the absolute transform position
        // without a parent.
        if (parent != null)
        {
            position.x = transform.position.x - parent.rect.center.x;
            position.y = transform.position.y - parent.rect.center.y;
        }
        else
        {
            position.x = transform.position.x;
            position.y = transform.position.y;
        }
        
        rect = new Rect(transform.position.x - sr.sprite.pivot.x / sr.sprite.rect.width * width, 
                         transform.position.y - sr.sprite.pivot.y / sr.sprite.rect.height * height,
                         width, height);



        if (leftAnchor == HorizontalAnchor.left)
        {
            // Example: parent centre 0, width 10, rect.xMin -4: left edge is -5, so leftIndent =
            // (-4 - -5) / 10 = 0.1.
            leftIndent = (rect.xMin - (parentPos.x - parentSize.x/2)) / parentSize.x;
        }

        // With a right anchor, the indent is the distance from the parent's right edge to this
        // edge, as a fraction.
        if (leftAnchor == HorizontalAnchor.right)
        {
            leftIndent = ((parentPos.x + parentSize.x/2) - rect.xMin) / parentSize.x;
        }

        if (rightAnchor == HorizontalAnchor.right)
        {
            rightIndent = ((parentPos.x + parentSize.x/2) - rect.xMax) / parentSize.x;
        }

        if (rightAnchor == HorizontalAnchor.left)
        {
            rightIndent = (rect.xMax - (parentPos.x - parentSize.x/2)) / parentSize.x;
        }



        // Same as the horizontal case, with bottom in place of left and top in place of right.
        if (bottomAnchor == VerticalAnchor.bottom)
        {
            bottomIndent = (rect.yMin - (parentPos.y - parentSize.y / 2)) / parentSize.y;
        }

        if (bottomAnchor == VerticalAnchor.top)
        {
            bottomIndent = ((parentPos.y + parentSize.y / 2) - rect.yMin) / parentSize.y;
        }

        if (topAnchor == VerticalAnchor.top)
        {
            topIndent = ((parentPos.y + parentSize.y / 2) - rect.yMax) / parentSize.y;
        }

        if (topAnchor == VerticalAnchor.bottom)
        {
            topIndent = (rect.yMax - (parentPos.y - parentSize.y / 2)) / parentSize.y;
        }
    }
	
	/// <summary>
	/// Computes scale and position from anchors, indents and sizes and writes them to the
	/// transform, then rebuilds rect.
	/// </summary>
	public void UpdateByParameters()
	{
		if (sr.sprite == null)
		{
			return;
		}		
		
		// Scales the sprite to the camera size and centres it on the camera; rect and the position
		// fields are left untouched here.
		if (fitScreen)
		{			
			if (preserveAspect)
            {

            }
			else
			{
				size.x = sr.sprite.rect.width / sr.sprite.pixelsPerUnit;
				size.y = sr.sprite.rect.height / sr.sprite.pixelsPerUnit;
                
                // E.g. camera width 10 and sprite width 2 give scale 5.
                scale.x = cam.width / size.x;
		        scale.y = cam.height / size.y;

                scale.x *= 1.01f;
			
				transform.localScale = scale;
			}
			
			Vector3 camPos = cam.transform.position;
			// Keeps this element's own depth while moving it to the camera's x and y.
			camPos.z = transform.position.z;
			
			transform.position = camPos;			
		}
		else
		{		
			if (parent == null)
			{			
				parentPos.x = cam.transform.position.x;
				parentPos.y = cam.transform.position.y;
				parentSize.x = cam.width;
				parentSize.y = cam.height;
			}
			else
			{				
				parentPos.x = (parent.rect.xMax + parent.rect.xMin) / 2;
				parentPos.y = (parent.rect.yMax + parent.rect.yMin) / 2;
				
				parentSize.x = parent.rect.width;
				parentSize.y = parent.rect.height;
			}

       		size.x = sr.sprite.rect.width / sr.sprite.pixelsPerUnit;
	        size.y = sr.sprite.rect.height / sr.sprite.pixelsPerUnit;
	        			
			float cx = parentSize.x;
			float cy = parentSize.y;			

	        // Both edges anchored: width comes from the indents. Example: cx 10, indents 0.1 and
	        // 0.2 give width 7; with a centred pivot, position.x = 1 + 3.5 - 5 = -0.5, so the left
	        // edge sits at -4.
	        if (leftAnchor == HorizontalAnchor.left && rightAnchor == HorizontalAnchor.right)
	        {
                width = cx * (1 - (leftIndent + rightIndent));
	            position.x = cx * leftIndent + sr.sprite.pivot.x / sr.sprite.rect.width * width - cx/2;
	        }

	        // Indents are converted to complements (1 - indent) before the same formula is
	        // applied.
	        if (leftAnchor == HorizontalAnchor.right && rightAnchor == HorizontalAnchor.left)
	        {
				float d1 = 1 - leftIndent;
				float d2 = 1 - rightIndent;
			
	            width = cx * (1 - (d1 + d2));
	            position.x = cx * d1 + sr.sprite.pivot.x / sr.sprite.rect.width * width - cx/2;
	        }

	        // Both edges measured from the left side, so width is the gap between the two indents.
	        if (leftAnchor == HorizontalAnchor.left && rightAnchor == HorizontalAnchor.left)
	        {
	            width = cx * (rightIndent - leftIndent);
	            position.x = cx * leftIndent + sr.sprite.pivot.x / sr.sprite.rect.width * width - cx/2;
	        }

	        // Both measured from the right; position is taken from the parent's right edge back by
	        // the indent and the pivot share of width.
	        if (leftAnchor == HorizontalAnchor.right && rightAnchor == HorizontalAnchor.right)
	        {
	            width = cx * (leftIndent - rightIndent);
	            position.x = cx/2 - cx * rightIndent - sr.sprite.pivot.x / sr.sprite.rect.width * width;
	        }


	        // Single-edge cases keep the current width and only move position.x.
	        if (leftAnchor == HorizontalAnchor.left && rightAnchor == HorizontalAnchor.none)
	        {
	            position.x = cx * leftIndent + sr.sprite.pivot.x / sr.sprite.rect.width * width - cx/2;
	        }

	        if (leftAnchor == HorizontalAnchor.right && rightAnchor == HorizontalAnchor.none)
	        {
				float d1 = 1 - leftIndent;	        	
	        	
	            position.x = cx * d1 + sr.sprite.pivot.x / sr.sprite.rect.width * width - cx/2;
	        }

	        if (leftAnchor == HorizontalAnchor.none && rightAnchor == HorizontalAnchor.right)
	        {
	            position.x = cx/2 - cx * rightIndent - sr.sprite.pivot.x / sr.sprite.rect.width * width;
	        }

	        if (leftAnchor == HorizontalAnchor.none && rightAnchor == HorizontalAnchor.left)
	        {
				float d1 = 1 - rightIndent;	        	
	        	
	            position.x = cx/2 - cx * d1 - sr.sprite.pivot.x / sr.sprite.rect.width * width;
	        }



	        // Vertical cases mirror the horizontal ones above.
	        if (bottomAnchor == VerticalAnchor.bottom && topAnchor == VerticalAnchor.top)
	        {
	            height = cy * (1 - (bottomIndent + topIndent));
	            position.y = cy * bottomIndent + sr.sprite.pivot.y / sr.sprite.rect.height * height - cy/2;
	        }

	        if (bottomAnchor == VerticalAnchor.top && topAnchor == VerticalAnchor.bottom)
	        {
				float d1 = 1 - bottomIndent;
				float d2 = 1 - topIndent;
			
	            height = cy * (1 - (d1 + d2));
	            position.y = cy * d1 + sr.sprite.pivot.y / sr.sprite.rect.height * height - cy/2;
	        }

	        if (bottomAnchor == VerticalAnchor.bottom && topAnchor == VerticalAnchor.bottom)
	        {
	            height = cy * (topIndent - bottomIndent);
	            position.y = cy * bottomIndent + sr.sprite.pivot.y / sr.sprite.rect.height * height - cy/2;
	        }

	        if (bottomAnchor == VerticalAnchor.top && topAnchor == VerticalAnchor.top)
	        {
	            height = cy * (bottomIndent - topIndent);
	            position.y = cy/2 - cy * topIndent - sr.sprite.pivot.y / sr.sprite.rect.height * height;
	        }


	        if (bottomAnchor == VerticalAnchor.bottom && topAnchor == VerticalAnchor.none)
	        {
	            position.y = cy * bottomIndent + sr.sprite.pivot.y / sr.sprite.rect.height * height - cy/2;
	        }

	        if (bottomAnchor == VerticalAnchor.top && topAnchor == VerticalAnchor.none)
	        {
				float d1 = 1 - bottomIndent;
			
	            position.y = cy * d1 + sr.sprite.pivot.y / sr.sprite.rect.height * height - cy/2;
	        }

	        if (bottomAnchor == VerticalAnchor.none && topAnchor == VerticalAnchor.top)
	        {
	            position.y = cy/2 - cy * topIndent - sr.sprite.pivot.y / sr.sprite.rect.height * height;
	        }

	        if (bottomAnchor == VerticalAnchor.none && topAnchor == VerticalAnchor.bottom)
	        {
				float d1 = 1 - topIndent;
			
	            position.y = cy/2 - cy * d1 - sr.sprite.pivot.y / sr.sprite.rect.height * height;
	        }


	        // A zero sprite size skips the division and keeps the previous scale on that axis.
	        if (size.x != 0)
	        {
	            scale.x = width / size.x;
	        }

	        if (size.y != 0)
	        {
	            scale.y = height / size.y;
	        }
				
			
			// Both axes take the smaller factor, so the sprite stays within width by height.
			if (preserveAspect)
			{
				scale.x = Mathf.Min(scale.x, scale.y);
				scale.y = scale.x;
			}

            // Divides out each ancestor's local scale so the resulting world scale matches the
            // target; zero scales are skipped.
            Transform parTr = transform;
            
            while (parTr.parent != null)
            {
	            if (parTr.parent.localScale.x != 0)
	            {
	                scale.x /= parTr.parent.localScale.x;
	            }
	            
	            if (parTr.parent.localScale.y != 0)
	            {
	                scale.y /= parTr.parent.localScale.y;
	            }

                parTr = parTr.parent;
            }


            scale.x *= 1.01f;

			transform.localScale = scale;
			
			// World position is reference centre plus offset, at the transform's current depth.
			Vector3 np = parentPos;
			np.z = transform.position.z;

			np.x += position.x;
			np.y += position.y;

			transform.position = np;
            
            // Built from width and height rather than from the final transform scale.
            rect = new Rect(transform.position.x - sr.sprite.pivot.x / sr.sprite.rect.width * width, 
                             transform.position.y - sr.sprite.pivot.y / sr.sprite.rect.height * height,
                             width, height);
		}			
	}
}
