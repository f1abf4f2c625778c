/*
 * Plays a sprite-sheet animation by setting the texture scale and offset so one frame of the sheet
 * shows at a time. In play mode, FixedUpdate waits out delayTime, reveals the renderer, then calls
 * AnimationPlay once per aniationPlayTime/numOfTotalFrames seconds. In the editor outside play
 * mode, Update draws instead.
 */
using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// @class Sprite Animation
/// </summary>
public class SpriteC : MonoBehaviour {

  public bool isEnabled = true;
  public bool isSharedMaterial = true;
  public Rect rect = new Rect(0, 0, 1, 1);
  /// <summary>
  /// Padding trimmed from each frame, in percent of the frame size: x and y trim the near sides,
  /// width and height the far sides.
  /// </summary>
  public Rect space = new Rect(0, 0, 0, 0);
  public SpriteAxisType frameAxis = SpriteAxisType.X;
  public int numOfTotalFrames = 0;
  public int currentFrame = 0;
  public SpritePlayMode playMode = SpritePlayMode.Once;
  public float aniationPlayTime = 1f;
  private int playDir = 1;
  private Vector2 offset;
  public float delayTime = 0f;
  public float destoryTime = 0f;
  private float pastTime;
  
  void Start() {
    renderer.enabled = false;
    pastTime = 0;
    // Called once here so that a sprite with no delay is revealed at once rather than at the first
    // physics step.
    FixedUpdate();

  }

  void OnDestroy() {

  }

  private void AnimationPlay() {

    if (numOfTotalFrames <= 0)
      return;
    
    if (playMode == SpritePlayMode.Randomize) {
      // Picks a frame from 0 to n-1. The frame step after the switch is overwritten on the next
      // call.
      currentFrame = (int)(Random.value * numOfTotalFrames * 30) % numOfTotalFrames;
    }

    float w = 1f / numOfTotalFrames * rect.width;
    float h = 1f / numOfTotalFrames * rect.height;

    switch (frameAxis) {
      case SpriteAxisType.X : 
        // Example: 4 frames on a full rect give w = 0.25. With space.x and space.width of 10, the
        // scale is 0.2 and frame 2 starts at u = 0.5 + 0.025 = 0.525.
        offset.x = w - (space.x+space.width)*0.01f*w;
        offset.y = rect.height - (space.y+space.height)*0.01f*rect.height;
        // Uses the per-instance material only while playing with isSharedMaterial off; otherwise
        // the shared material changes, and every renderer using it shows the change.
        if(!isSharedMaterial && Application.isPlaying)
          renderer.material.mainTextureScale = offset;
        else
        renderer.sharedMaterial.mainTextureScale = offset;

        offset.x = rect.x + w * currentFrame + space.x*0.01f*w;
        offset.y = rect.y + space.y*0.01f*rect.height;
        if(!isSharedMaterial && Application.isPlaying)
          renderer.material.mainTextureOffset = offset;
        else
          renderer.sharedMaterial.mainTextureOffset = offset;
        break;
      
      case SpriteAxisType.Y : 
        offset.x = rect.width - (space.x+space.width)*0.01f*rect.width;
        offset.y = h - (space.y+space.height)*0.01f*h;
        if(!isSharedMaterial && Application.isPlaying)
          renderer.material.mainTextureScale = offset;
        else
         renderer.sharedMaterial.mainTextureScale = offset;

        offset.x = rect.x + space.x*0.01f*rect.width;
        offset.y = rect.y + h*currentFrame + space.y*0.01f*h;
        if(!isSharedMaterial && Application.isPlaying)
          renderer.material.mainTextureOffset = offset;
        else
          renderer.sharedMaterial.mainTextureOffset = offset;
        break;
    }

    currentFrame += playDir;
    switch (playMode) {
      case SpritePlayMode.Once :
        if(playDir == -1) playDir = 1;
        if (currentFrame >= numOfTotalFrames) {
          currentFrame = 0;
          // Once stops by parking on frame 0 with direction 0, so later calls keep drawing frame
          // 0.
          playDir = 0;
        }
        break;
      
      case SpritePlayMode.Loop : 
        if(playDir == 0) playDir = 1;
        currentFrame %= numOfTotalFrames;
        break;

      case SpritePlayMode.Pingpong :
        if(playDir==0)playDir = 1;
        // Stepping past an end reverses the direction and steps back, so end frames show twice.
        // With 4 frames the order is 0,1,2,3,3,2,1,0,0,1.
        if(currentFrame >= numOfTotalFrames || currentFrame < 0) {
          playDir*=-1;
          currentFrame += playDir;
        }
        break;
    }
  }

  void Update()  {
    if(Application.isEditor && !Application.isPlaying) {
      if (!isEnabled) {
        offset.x = rect.width;
        offset.y = rect.height;
        if(!isSharedMaterial && Application.isPlaying)
          renderer.material.mainTextureScale = offset;
        else
          renderer.sharedMaterial.mainTextureScale = offset;

        offset.x = rect.x;
        offset.y = rect.y;
        if(!isSharedMaterial && Application.isPlaying)
         renderer.material.mainTextureOffset = offset;
        else
         renderer.sharedMaterial.mainTextureOffset = offset;
      }
      else  {
			AnimationPlay();        
      }
    }
  }

  void FixedUpdate() {
    if(!Application.isPlaying) return;
    if(delayTime > 0) {
      delayTime -= Time.deltaTime;
      return ;
    }
    else if(delayTime != -1000){
      renderer.enabled = true;
      if(destoryTime>0)
        Destroy(gameObject, destoryTime);
      delayTime = -1000;
    }
    if (isEnabled && numOfTotalFrames>0) {
      pastTime += Time.deltaTime;

      // Example: aniationPlayTime 1 with 4 frames advances every 0.25 s; resetting pastTime drops
      // the overshoot.
      if(pastTime >= 1f*aniationPlayTime/numOfTotalFrames) {
        AnimationPlay();
        pastTime = 0f;
      }
    }
  }
  
  void Reset ()  {
    // Infers the layout from the texture shape. A 512x128 texture gives the X axis with 512/128 =
    // 4 frames, using integer division.
    if (renderer.sharedMaterial.mainTexture.height > renderer.sharedMaterial.mainTexture.width) {
      frameAxis = SpriteAxisType.Y;
      numOfTotalFrames = renderer.sharedMaterial.mainTexture.height / renderer.sharedMaterial.mainTexture.width;
    }
    else {
      frameAxis = SpriteAxisType.X;
      numOfTotalFrames = renderer.sharedMaterial.mainTexture.width / renderer.sharedMaterial.mainTexture.height;
    }
  }
}
