/*
 * Scene-wide singleton that hands out random equipment sprite names; GetInstance returns whichever
 * instance awoke last.
 */
using UnityEngine;
 
public class MoleFactory : MonoBehaviour
{
    public string[] moleEquipmentName = new string[] { 
       "bianbian",
       "blueglasses",
       "chuangketie",
       "guan",
       "hudiejie",
       "jiandan",
       "jiguan",
       "sangenmao",
       "wangfengyanjing"
    };

    private static MoleFactory instance_ = null;

    public static MoleFactory GetInstance()
    {
        return instance_;
    }

    void Awake()
    {
        if (instance_)
        {
        }
        instance_ = this;
    }

    public string GetRandomEquipmentType()
    {
      // The integer Random.Range excludes its upper bound, so nine names give indices 0 to 8.
      int rd  = Random.Range(0,moleEquipmentName.Length);
        return moleEquipmentName[rd];
    }
}
