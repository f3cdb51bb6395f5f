/*
 * One row of the Ball table; it is Serializable so the JSON helper can fill its public fields.
 */
using System;

[Serializable]
public class BallSpriteDownData
{
    public int index;
     public string name;
     public int colorIndex;
     public int grade;
}
