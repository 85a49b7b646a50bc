using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
namespace KombatKarl.Tests {
public class Scratch : GameTest {
  [Fact] public void Debug1() {
    GameObject me = Arena("bob", 19);
    Remote("amy", "purple");
    Act("wait 1");
    var lines = Engine.All<Text>().Select(t => t.name + " [" + t.text + "] " + t.gameObject.activeInHierarchy).ToList();
    lines.Add("tsc " + me.GetComponent<PlayerStats>().teamSelectCanvas.activeSelf + " canvas " + me.GetComponent<PlayerStats>().teamSelectCanvas.transform.parent.gameObject.activeSelf);
    lines.AddRange(Engine.log);
    File.WriteAllLines("/tmp/debug.txt", lines);
  }
}}
