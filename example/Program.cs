using System;
using Oblelor.RecipeFile;

// Lists the recipes (.xcf) and configs (.cfg) of a folder.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: dotnet run --project example -- FOLDER");
            return 1;
        }
        OblelorRecipeList recipes = new OblelorRecipeList();
        OblelorConfigList configs = new OblelorConfigList();
        int nRecipe = recipes.GetList(args[0]);
        int nConfig = configs.GetList(args[0]);
        if (nRecipe < 0 || nConfig < 0)
        {
            Console.WriteLine("cannot list " + args[0]);
            return 1;
        }
        Console.WriteLine("recipes: " + nRecipe);
        if (nRecipe > 0) foreach (string f in recipes.Files) Console.WriteLine("  " + System.IO.Path.GetFileName(f));
        Console.WriteLine("configs: " + nConfig);
        if (nConfig > 0) foreach (string f in configs.Files) Console.WriteLine("  " + System.IO.Path.GetFileName(f));
        return 0;
    }
}
