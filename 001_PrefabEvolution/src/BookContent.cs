/*
 * Base class for book cell contents: it stores the cell data and leaves content and texture
 * updates as empty hooks for subclasses.
 */
using UnityEngine;

public class BookContent : BookInteractionElement {
    public BookCellData cellData;

    public virtual void SetCellData(BookCellData cellData) {
        this.cellData = cellData;
    }

    public virtual void UpdateContent() {
        ;
    }

    public virtual void LoadTextures() {
        ;
    }
}
