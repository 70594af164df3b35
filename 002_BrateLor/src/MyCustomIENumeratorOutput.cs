/*
 * Carries a coroutine's result. The producer calls SetOutput, which also marks it done, or
 * SetFailed, which leaves IsDone false. The consumer polls IsDone or Failed before reading.
 */
using UnityEngine;


public class MyCustomIENumeratorOutput {
    private object output;
    private bool isDone;
    private bool failed;


    public MyCustomIENumeratorOutput() {

    }

    public void SetOutput(object obj) {
        output = obj;
        isDone = true;
    }
    
    public object GetOutput() {
        // An early read logs an error but still returns whatever is stored, null if nothing was
        // set.
        if (!IsDone()) {
            Debug.LogError("MyCustomIENumeratorOutput: GetOuput but is not done yet!");
        }
        return output;
    }

    public bool IsDone() {        
        return isDone;
    }

    public void SetFailed() {
        failed = true;
    }

    public bool Failed() {
        return failed;
    }
}
