// Stand-in for the SwaggerWcf package (not served by any registry here): the attributes that the
// services' contracts carry to document their endpoints. They only hold the values; nothing reads
// them at run time.
using System;
using System.Net;

namespace SwaggerWcf.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SwaggerWcfAttribute : Attribute
    {
        public SwaggerWcfAttribute(string servicePath) { ServicePath = servicePath; }
        public string ServicePath { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class SwaggerWcfPathAttribute : Attribute
    {
        public SwaggerWcfPathAttribute(string summary, string description) { Summary = summary; Description = description; }
        public string Summary { get; }
        public string Description { get; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
    public class SwaggerWcfTagAttribute : Attribute
    {
        public SwaggerWcfTagAttribute(string name, bool hideFromSpec = false) { Name = name; HideFromSpec = hideFromSpec; }
        public string Name { get; }
        public bool HideFromSpec { get; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class SwaggerWcfHeaderAttribute : Attribute
    {
        public SwaggerWcfHeaderAttribute(string name, bool isRequired = false, string description = null, string example = null)
        {
            Name = name; IsRequired = isRequired; Description = description; Example = example;
        }
        public string Name { get; }
        public bool IsRequired { get; }
        public string Description { get; set; }
        public string Example { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class SwaggerWcfReturnTypeAttribute : Attribute
    {
        public SwaggerWcfReturnTypeAttribute(Type returnType) { ReturnType = returnType; }
        public Type ReturnType { get; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class SwaggerWcfResponseAttribute : Attribute
    {
        public SwaggerWcfResponseAttribute(HttpStatusCode code, string description, bool emptyResponseOverride = false, string[] headers = null, Type returnType = null)
            : this((int)code, description, emptyResponseOverride, headers, returnType) { }

        public SwaggerWcfResponseAttribute(HttpStatusCode code, string description, Type returnType)
            : this((int)code, description, false, null, returnType) { }

        public SwaggerWcfResponseAttribute(int code, string description, bool emptyResponseOverride, string[] headers, Type returnType)
        {
            Code = code; Description = description; EmptyResponseOverride = emptyResponseOverride; Headers = headers; Type = returnType;
        }
        public int Code { get; }
        public string Description { get; }
        public bool EmptyResponseOverride { get; }
        public string[] Headers { get; }
        public Type Type { get; set; }
    }
}
