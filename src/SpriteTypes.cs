/// <summary>
/// The axis along which SpriteC's frames lie in the texture.
/// </summary>
public enum SpriteAxisType { X, Y }

/// <summary>
/// How SpriteC steps through its frames.
/// </summary>
public enum SpritePlayMode { Once, Loop, Pingpong, Randomize }
