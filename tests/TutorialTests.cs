using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void Explore10()
        {
            Game.Level(10);
            var hall = ObjectsManager.I.objectsList.First(o => o.ObjectType == ObjectType.Obj_Hall);
            string s = "hall z=" + hall.transform.position + " blocker " + GameGUIManager.I.uiBlocker.transform.position + " btn " + GameObject.Find("TutorialHallButton")?.transform.position + "\n";
            s += Game.Do("screen", "click TutorialHallButton", "wait 0.2", "screen", "wait 20", "screen", "click TutorialOkButton", "wait 1", "screen");
            s += "blocker " + GameGUIManager.I.IsBlockUI;
            File.WriteAllText("/tmp/t13/x10.txt", s);
        }

        [Fact]
        public void Explore12()
        {
            Game.Level(12);
            string s = Game.Do("screen", "wait 30", "screen");
            s += "blocker " + GameGUIManager.I.IsBlockUI + "\n";
            s += Game.Do("click TutorialTip", "wait 0.5", "screen", "click TutorialOkButton", "wait 1", "screen", "wait 30", "screen");
            s += "blocker " + GameGUIManager.I.IsBlockUI;
            File.WriteAllText("/tmp/t13/x12.txt", s);
        }
    }
}
