// The host's part: plays MainMenu, then one command a line until the input ends or the game quits.
//   KEYS [N]  hold the keys (one, or several joined by +) for N frames, default 1
//   wait N    N frames with no key
//   click NAME  click the button on the object NAME
//   screen    print what a player would see
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        PlayMode.Start("MainMenu");
        string line;
        while (!PlayMode.Quitting && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            int count = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
            try
            {
                if (words[0] == "screen") Console.Write(PlayMode.Screen());
                else if (words[0] == "click") { if (!PlayMode.Click(words.Length > 1 ? words[1] : "")) Console.WriteLine("No button here by that name."); }
                else if (words[0] == "wait") PlayMode.Frames(count);
                else PlayMode.Frames(count, words[0].Split('+'));
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
