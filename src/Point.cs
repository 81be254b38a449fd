/*
 * Records a draw result on trigger entry: the other collider's object name is parsed as an integer
 * and, if it equals MyConstData.DrawDete, stored in DrawDeteAward.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider result)
    {
        // int.Parse throws FormatException for a non-numeric name, so every collider that reaches
        // this trigger must be named with an integer.
        int Number = int.Parse(result.name);
        if(MyConstData.DrawDete ==Number)
        {
            MyConstData.DrawDeteAward = Number;
        }
    }
}
