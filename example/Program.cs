/*
 * Lists the recipe and config files of the folder in the first argument, then loads each recipe
 * with an optional boot file from the second argument and prints its load result, its linked
 * config names and its indented error text, returning 1 on a missing argument or a failed listing
 * and 0 otherwise.
 */
using System;
using System.IO;
using Oblelor.RecipeFile;

// Lists the recipes (.xcf) and configs (.cfg) of a folder, then reads each recipe with its
// position, beam, align and plot configs from the sibling folders.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: dotnet run --project example -- RECIPE_FOLDER [BOOT_FILE]");
            return 1;
        }
        OblelorRecipeList recipes = new OblelorRecipeList();
        OblelorConfigList configs = new OblelorConfigList();
        int nRecipe = recipes.GetList(args[0]);
        int nConfig = configs.GetList(args[0]);
        // A negative count from either list stops the whole run.
        if (nRecipe < 0 || nConfig < 0)
        {
            Console.WriteLine("cannot list " + args[0]);
            return 1;
        }
        Console.WriteLine("configs: " + nConfig);
        if (nConfig > 0) foreach (string f in configs.Files) Console.WriteLine("  " + Path.GetFileName(f));
        Console.WriteLine("recipes: " + nRecipe);
        // With no recipes the program stops before the boot file is read.
        if (nRecipe <= 0) return 0;

        OblelorBootFile boot = null;
        if (args.Length > 1)
        {
            boot = new OblelorBootFile();
            boot.Read(args[1]);
        }
        foreach (string f in recipes.Files)
        {
            RecipeFile recipe = new RecipeFile();
            recipe.SetBootCfg(boot);
            bool loaded = recipe.ReadRecipe(f);
            Console.WriteLine("  " + Path.GetFileName(f) + ": " + (loaded ? "loaded" : "not loaded"));
            Console.WriteLine("    position " + recipe.PosName + ", beam " + recipe.BeamName
                + ", align " + recipe.AlignName + ", plot " + recipe.PlotName);
            // Every line of the error text is indented by four spaces, and TrimEnd drops the
            // trailing newline and indent, so "a\nb\n" prints as two indented lines.
            if (!loaded) Console.Write("    " + recipe.errMsg.Replace(Environment.NewLine, Environment.NewLine + "    ").TrimEnd() + Environment.NewLine);
        }
        return 0;
    }
}
