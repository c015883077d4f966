using Xunit;
using UnityEngine;
public class ScratchTests
{
    [Fact]
    public void Scratch()
    {
        using (Session s = new Session())
        {
            s.Do("click btn_Start", "click btn_Challenge", "click tex_Level1", "click btn_Play", "frames 70");
            s.Autoplay(1200);
            s.Do("frames 200", "show UI", "prefs");
            Rigby r = Object.FindObjectOfType<Rigby>();
            s.Log.Add("score " + r.GetTotalScore() + " cans " + r.AbsorbedGreenCans() + " placed " + Obstacle.g_iTotalGreenCans + " hits " + r.GetTotalHitCount());
            System.IO.File.WriteAllLines("/tmp/scratch.log", s.Log);
        }
    }
}
