/*
 * Extension methods for GameObjects and textures. MoveTo and ScaleTo add a ValuesTween that starts
 * from the object's current position or local scale. ToSprite wraps a whole texture in a sprite
 * with its pivot at the center. CutCircle and CutQuad crop a centered square whose side is the
 * shorter dimension rounded down to an even number, and CutCircle also masks that square to a
 * disc.
 */
using UnityEngine;

using JALMENIA.Common.Animation;
using System;

public static class SA_UnityExtensions  {

	public static void MoveTo(this GameObject go, Vector3 position, float time, EaseType easeType = EaseType.linear, Action OnCompleteAction = null) {
		ValuesTween tween =  go.AddComponent<ValuesTween>();
		// The tween runs on the moved object itself, so it must not destroy its GameObject when
		// done.
		tween.DestoryGameObjectOnComplete = false;
		tween.VectorTo(go.transform.position, position, time, easeType);

		tween.OnComplete += OnCompleteAction;
	}

	public static void ScaleTo(this GameObject go, Vector3 scale, float time, EaseType easeType = EaseType.linear, Action OnCompleteAction = null) {
		ValuesTween tween =  go.AddComponent<ValuesTween>();
		tween.DestoryGameObjectOnComplete = false;
		tween.ScaleTo(go.transform.localScale, scale, time, easeType);

		tween.OnComplete += OnCompleteAction;
	}

	public static Sprite ToSprite(this Texture2D texture) {

		return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(.5f, .5f));
	}


	public static Texture2D CutCircle(this Texture2D texture) {


		
		int th = texture.height;
		int tw = texture.width;

		// For a 300x200 texture, mr is 200, so r is 100 and the output is 200x200.
		int mr = Mathf.Min(th, tw);



		return CalculateTexture(mr / 2,   tw / 2,  th / 2, texture);
	}

	private static Texture2D CalculateTexture(int r, int cx, int cy, Texture2D sourceTex) {
		
		int th = sourceTex.height;
		int tw = sourceTex.width;

		// These are the corner offsets of the centered square; for 300x200 with r = 100, px0 is 50
		// and py0 is 0.
		int px0 = (tw - r * 2) / 2; 
		int py0 = (th - r * 2) / 2; 


		// The center passed in is replaced by the source texture's own center.
		cx = tw / 2;
		cy = th / 2;


		Color[] aC = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);  

		Texture2D output = new Texture2D(r * 2, r * 2);

		// i walks the rows py0 to py0+2r-1 of the flat, row-major pixel array, and y and x are
		// recovered from it.
		for (int i = py0 * tw; i < (py0 + r * 2) * tw; i++)  
		{  
			int y = Mathf.FloorToInt((float)i / tw);  
			int x = Mathf.FloorToInt(i - (float)y * tw);  

			if (x < px0 || x >= px0 + r * 2) {
				continue;
			}

			int result = r * r;
			int d2 = (x - cx) * (x - cx) + (y - cy) * (y - cy);

			if (result >= d2) {
				// view is r² minus the squared distance, so pixels whose value is within 100 of
				// the rim fade their alpha linearly to 0 at the edge.
				float view = result - d2;
				float border = 100f;
				

				if (view <= border) {
					aC[i].a = view / border;
				}
				
				output.SetPixel(x - px0, y - py0, aC[i]);

			} else {
				
				output.SetPixel(x - px0, y - py0, Color.clear);
			}
		}

		output.Apply();

		return output;
	}


	//Qaudro
	public static Texture2D CutQuad(this Texture2D texture) {
		
		
		
		int th = texture.height;
		int tw = texture.width;
		
		// A square texture is returned as the same object, not a copy.
		if(th == tw)  return texture;

		int mr = Mathf.Min(th, tw);
		
		
		
		return CalculateTextureQuad(mr / 2,   tw / 2,  th / 2, texture);
	}
	
	private static Texture2D CalculateTextureQuad(int r, int cx, int cy, Texture2D sourceTex) {
		
		int th = sourceTex.height;
		int tw = sourceTex.width;
		
		int px0 = (tw - r * 2) / 2; 
		int py0 = (th - r * 2) / 2; 
		
		
		cx = tw / 2;
		cy = th / 2;
		
		
		Color[] aC = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);  
		
		Texture2D output = new Texture2D(r * 2, r * 2);
		
		for (int i = py0 * tw; i < (py0 + r * 2) * tw; i++)  
		{  
			int y = Mathf.FloorToInt((float)i / tw);  
			int x = Mathf.FloorToInt(i - (float)y * tw);  
			
			if (x < px0 || x >= px0 + r * 2) {
				continue;
			}

			
			output.SetPixel(x - px0, y - py0, aC[i]);
			
		}
		
		output.Apply();
		
		return output;
	}


}
