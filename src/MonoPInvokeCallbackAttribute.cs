/*
 * Attribute that takes a delegate type, stores nothing, and only marks methods.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
 public MonoPInvokeCallbackAttribute(Type type) { }
}
