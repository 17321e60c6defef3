using System.Runtime.CompilerServices;

// The tests call the DogCommon helpers that are internal.
[assembly: InternalsVisibleTo("Tests")]
