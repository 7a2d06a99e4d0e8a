/*
 * Maps recipes, each a set of MaterialObject ingredients, to the MaterialObject they produce, and
 * finds the result for a given set of items. Compose walks the stored recipes and returns the
 * result of the first one whose ingredients all appear among the supplied items. It returns null
 * when no recipe matches. MaterialObject equality and hashing use category and name, while Recipe
 * keeps reference equality, so dictionary keys match by Recipe instance.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class LeCompoundInfomationSaveHelper : SaveHelper
{
    private Dictionary<Recipe, MaterialObject> compoundDictionary = new Dictionary<Recipe, MaterialObject>();

    private LeSaveManager saveManager;

    public LeCompoundInfomationSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
    }

    public override int helperID
    {
        get
        {
            return 4;
        }
    }

    public static LeCompoundInfomationSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.CompoundInfomationSaveHelper;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int size = compoundDictionary.Count;
        writer.Write(size);
        // Each entry is written as the recipe and then its result; Load reads them in that order.
        foreach(Recipe recipe in compoundDictionary.Keys)
        {
            MaterialObject result = compoundDictionary[recipe];
            recipe.Save(writer);
            result.Save(writer);
        }
    }

    public override void Load(BinaryReader reader, int version)
    {
        int size = reader.ReadInt32();
        for(int i = 0; i < size; i++)
        {
            Recipe recipe = new Recipe(reader);
            MaterialObject result = new MaterialObject(reader);
            // Add throws on a duplicate key, but Recipe uses reference equality, so each freshly
            // read Recipe is a new key. Earlier entries stay unless Reset cleared them.
            compoundDictionary.Add(recipe, result);
        }
    }

    public void AddCompound(Recipe recipe, MaterialObject result)
    {
        // Replaces the result only when this same Recipe instance is already a key; a new Recipe
        // with equal materials adds a second entry.
        if(compoundDictionary.ContainsKey(recipe))
        {
            compoundDictionary[recipe] = result;
            return;
        }

        compoundDictionary.Add(recipe, result);
    }

    public MaterialObject Compose(params MaterialObject[] list)
    {
        // Ingredient order and extra items do not matter: a recipe {A, B} matches the items {B, C,
        // A}. An empty recipe matches any list.
        foreach(Recipe recipe in compoundDictionary.Keys)
        {
            if(recipe.IsCorrect(list))
            {
                return compoundDictionary[recipe];
            }
        }

        return null;
    }

    public override void Reset()
    {
        compoundDictionary.Clear();
    }
}

public sealed class MaterialObject : LeIOInterface
{
    private string category;
    private string name;

    public MaterialObject(string category, string name)
    {
        this.category = category;
        this.name = name;
    }

    public MaterialObject(BinaryReader reader)
    {
        category = reader.ReadString();
        name = reader.ReadString();
    }

    public string Category
    {
        get{ return category; }
    }
    public string Name
    {
        get{ return name; }
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(category);
        writer.Write(name);
    }

    public override bool Equals(object obj)
    {
        if(obj is MaterialObject)
        {
            MaterialObject other = obj as MaterialObject;
            return other.name == name && other.category == category;
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Combines both fields so that equal objects hash equally. The multiplications wrap
        // silently in the default unchecked context.
        int hash =  13;
        hash = (hash * 7) + category.GetHashCode();
        hash = (hash * 7) + name.GetHashCode();
        return hash;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("MaterialObject").AppendLine();
        builder.Append("Category : ").Append(category).AppendLine();
        builder.Append("Name : ").Append(name);
        return builder.ToString();
    }
}

public sealed class Recipe : LeIOInterface
{
    private MaterialObject[] materials;

    public Recipe(params MaterialObject[] materials)
    {
        this.materials = materials;
    }

    public void Save(BinaryWriter writer)
    {
        int size = materials.Length;
        writer.Write(size);
        foreach(MaterialObject material in materials)
        {
            material.Save(writer);
        }
    }
    
    public Recipe(BinaryReader reader)
    {
        int size = reader.ReadInt32();
        materials = new MaterialObject[size];
        for(int i = 0; i < size; i++)
        {
            materials[i] = new MaterialObject(reader);
        }
    }

    public bool IsCorrect(MaterialObject[] list)
    {
        // Subset test: each ingredient needs at least one equal item in list. One item can satisfy
        // repeated ingredients, so a recipe {A, A} matches the items {A}.
        foreach(MaterialObject material in materials)
        {
            bool isCorrect = false;
            foreach(MaterialObject item in list)
            {
                if(material.Equals(item))
                {
                    isCorrect = true;
                    break;
                }
            }

            if(!isCorrect)
            {
                return false;
            }
        }
        return true;
    }
}
