// The player and the tests drive the stand-in's frame loop, input and scene builders.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Player")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
