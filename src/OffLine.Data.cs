/*
 * DBBase offers a null-guarded load step and converters that parse a value's string form, with -1
 * standing for null. StageData fills its tuning values from fixed dictionary keys and draws enemy
 * speed and reflexes at random within their min-max ranges, caching them until RandomDataUpdate
 * redraws both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// DBの内容が格納できるデータ
/// </summary>
public class DBBase : MonoBehaviour
{
    public void SetData (IDictionary data)
    {
        // With a null dictionary, every property keeps its default value.
        if ( data == null ) 
        {
            return;
        }

        SetDataInsert (data);
    }

    protected virtual void SetDataInsert (IDictionary data)
    {
    }

    public int ConvertInt (object n)
    {
        if (n == null)
        {
            // -1 for null cannot be told apart from a stored -1.
            return -1;
        }

        // Numbers and strings both work through ToString; text like "1.5" or "abc" throws
        // FormatException.
        return int.Parse ( n.ToString() );
    }

    public short ConvertShort (object n)
    {
        if (n == null)
        {
            return -1;
        }
        return short.Parse ( n.ToString() );
    }

    public float ConvertFloat (object n)
    {
        if (n == null)
        {
            return -1.0f;
        }
        // float.Parse follows the current culture's decimal separator.
        return float.Parse ( n.ToString() );
    }

}

public class StageData : DBBase
{
    public StageData ()
    {
    }

    public StageData (IDictionary data)
    {
        SetData (data);
    }

    public int id{ get; set; }
    public int stage_id{ get; set; }
    public int ball_count{ get; set; }
    public float ball_speed{ get; set; }
    public float enemy_speed_min{ get; set; }
    public float enemy_speed_max{ get; set; }
    /// <summary>
    /// Drawn once and then cached until RandomDataUpdate. Zero also means "not drawn yet", so a
    /// drawn value of 0 is drawn again on the next read.
    /// </summary>
    public float enemy_speed{
        get{
            if( enemy_speed_tmp == 0 ){
                // Random.Range with ints excludes max: a min of 0.5 and a max of 1.2 give 500 to
                // 1199, so 0.5 to 1.199. Equal bounds return min.
                var min = (int)(enemy_speed_min * 1000);
                var max = (int)(enemy_speed_max * 1000);
                enemy_speed_tmp = UnityEngine.Random.Range(min, max) / 1000.0f;
            }
            return enemy_speed_tmp;
        }
    }
    public float enemy_reflexes_min{ get; set; }
    public float enemy_reflexes_max{ get; set; }
    public float enemy_reflexes{
        get{
            // This uses the same lazy draw and cache as enemy_speed.
            if( enemy_reflexes_tmp == 0 ){
                var min = (int)(enemy_reflexes_min * 1000);
                var max = (int)(enemy_reflexes_max * 1000);
                enemy_reflexes_tmp = UnityEngine.Random.Range(min, max) / 1000.0f;
            }
            return enemy_reflexes_tmp;
        }
    }
    public float curve_rate{ get; set; }

    float enemy_speed_tmp = 0;
    float enemy_reflexes_tmp = 0;

    /// <summary>
    /// Redraws both values unconditionally; Ball calls this whenever the ball leaves the enemy.
    /// </summary>
    public void RandomDataUpdate()
    {
        var min = (int)(enemy_speed_min * 1000);
        var max = (int)(enemy_speed_max * 1000);
        enemy_speed_tmp = UnityEngine.Random.Range(min, max) / 1000.0f;
        min = (int)(enemy_reflexes_min * 1000);
        max = (int)(enemy_reflexes_max * 1000);
        enemy_reflexes_tmp = UnityEngine.Random.Range(min, max) / 1000.0f;
    }


    protected override void SetDataInsert (IDictionary data)
    {
        // A null value under any of these keys becomes -1 (or -1.0) through the converters.
        id = ConvertInt (data ["id"]);
        stage_id = ConvertInt (data ["stage_id"]);
        ball_count = ConvertInt (data ["ball_count"]);

        ball_speed = ConvertFloat (data ["ball_speed"]);

        enemy_speed_min = ConvertFloat (data ["enemy_speed_min"]);
        enemy_speed_max = ConvertFloat (data ["enemy_speed_max"]);
        enemy_reflexes_min = ConvertFloat (data ["enemy_reflexes_min"]);
        enemy_reflexes_max = ConvertFloat (data ["enemy_reflexes_max"]);
        curve_rate = ConvertFloat (data ["curve_rate"]);
    }

}
