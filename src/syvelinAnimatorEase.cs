/*
 * Computes an eased value between a start and an end for a progress value, choosing by ease type
 * between an exponential ease-out and a plain linear interpolation.
 */
using UnityEngine;

public class syvelinAnimatorEase 
{
    public enum EType
    {
        OutExpo,
        OutLinear,
    }
    
    #region Statics
    public static float GetEaseDelta (EType eType, float start, float end, float value)
    {
        float fRet = 0f;
        switch (eType)
        {
            case EType.OutExpo :
                {
                    fRet = OutExpo (start, end, value);
                }
                break;
             case EType.OutLinear :
                {
                    fRet = OutLinear (start, end, value);
                }
                break;
        }
        
        return fRet;
    }
    #endregion
    #region Statics Private
    public static float OutExpo (float start, float end, float value)
    {
        end -= start;
        // Example: start 0, end 10, value 0.5 gives 10 * (1 - 2^-5) = 9.6875. At value 1 it gives
        // about 9.990, so the end is approached but not reached exactly.
        return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
    }
    
    public static float OutLinear (float start, float end, float value)
    {
        return Mathf.Lerp (start, end, value);
    }
    #endregion
    
}
