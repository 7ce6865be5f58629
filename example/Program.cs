// The start: builds the scene and plays the user's input given as arguments, e.g.
//   dotnet run --project example -- Play tap hold:20 jump tap hold:10 land tap wait:200
using System;
using UnityEngine;

var scene = new GameScene("playerprefs.txt");
Console.WriteLine("start: " + scene.Status());
foreach (var command in args)
{
    scene.Play(command);
    Console.WriteLine(command + ": " + scene.Status());
    if (Engine.quit)
    {
        break;
    }
}
