// Starts the game and reads typed commands, one a line, to the end of the input (see README.md).
using System;

Host.Start();
Console.WriteLine(Host.State());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine(Host.Do(line));
}
