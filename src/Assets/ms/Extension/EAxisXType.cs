/*
 * Time spans a chart X axis can use, plus Unknown.
 */
using GarvoTix.libs.Charts;
using UnityEngine;


namespace Assets.ms.Extension
{
    public enum EAxisXType
    {
        Daily,
        Weekly,
        Monthly,
        Annual,
        Unknown
    }
}
