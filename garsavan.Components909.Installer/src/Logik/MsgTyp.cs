/*
 * Names three message levels; MsgLevel1, declared first, is the zero default.
 */
namespace garsavan.Components909.Installer.Logik
{ 
  public enum MsgTyp
  {
    MsgLevel1,
    MsgLevel2,
    MsgLevel3
  }
}
