// The start: does the engine's part. It builds scenes 0 and 1, loads the title and plays it from
// typed commands, one a line, until the game quits or the input ends.
using System;
using StandIn;

Console.WriteLine(Commands.Start());
string line;
while (!Host.QuitCalled && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Commands.Run(line));
}
