System.Console.WriteLine("UI library example: nothing to show yet.");
