/*
 * Serializable enum of seven audio buses, valued 0 to 6 in declaration order.
 */
using System;
using UnityEngine;


[Serializable]
public enum AudioBus
{ 
  ATMO        ,
  COLLECT     ,
  GUI         ,
  OBSTACLES   ,
  PLAYER      ,
  VOCALS      ,
  MINIGAME_GUITAR,
}
