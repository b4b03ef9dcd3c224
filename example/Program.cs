using System;

// The program's start: builds the level, then runs the commands typed on standard input, one a line.
var level = new Level();
string line;
while ((line = Console.ReadLine()) != null)
{
    level.Run(line);
}
