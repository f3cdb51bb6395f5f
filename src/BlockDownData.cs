/*
 * One obstacle row parsed from the obstacleTemp table, with fields filled by the JSON helper.
 */
using System;

[Serializable]
public class BlockDownData
{
	public string group;
	public string id;
	public string type;
	public float length;
    public float moving_speed;
	public float rotate_speed;
	public float weight;
}
